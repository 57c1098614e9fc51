/*
 * Defines the state each rendered component carries: read-only id, selector and component-name
 * strings, a settable name, attribute and event maps, and the HTML helper, view context and data
 * protector it uses.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using System.Collections.Generic;

namespace TelreTo.Selmenex.Components.Interfaces
{
    public interface IComponent
    {
        string Id { get; }
        string Name { get; set; }
        string Selector { get; }
        string ComponentName { get; }
        string ComponentSelector { get; }
        IDictionary<string, object> HtmlAttributes { get; set; }
        IDictionary<string, object> Events { get; set; }
        IHtmlHelper HtmlHelper { get; set; }
        IDataProtectorProvider Protector { get; set; }
        ViewContext ViewContext { get; set; }
    }
}
