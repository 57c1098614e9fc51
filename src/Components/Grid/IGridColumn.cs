/*
 * Declares a grid column's title, visibility and string width, plus read-only attribute maps for
 * the column and for its header.
 */
using System.Collections.Generic;

namespace TelreTo.Selmenex.Components.Grid
{
    public interface IGridColumn
    {
        string Title { get; set; }
        bool Visible { get; set; }
        string Width { get; set; }
        IDictionary<string, object> HtmlAttributes { get; }
        IDictionary<string, object> HeaderHtmlAttributes { get; }
    }
}
