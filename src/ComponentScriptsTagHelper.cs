using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Razor.TagHelpers;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TelreTo.Selmenex
{
    /// <summary>
    /// Takes a &lt;component-scripts&gt; element's content out of the page and queues it for
    /// RenderComponentsScriptsAsync, so component scripts can be written where the layout wants them.
    /// </summary>
    public class ComponentScriptsTagHelper : TagHelper
    {
        public const string ScriptsDictionaryKey = "_component_scripts_";

        [ViewContext]
        [HtmlAttributeNotBound]
        public ViewContext ViewContext { get; set; }

        public override async Task ProcessAsync(TagHelperContext context, TagHelperOutput output)
        {
            var content = await output.GetChildContentAsync();
            var items = ViewContext.HttpContext.Items;
            if (!(items.TryGetValue(ScriptsDictionaryKey, out object obj) && obj is List<string> scripts))
            {
                scripts = new List<string>();
                items[ScriptsDictionaryKey] = scripts;
            }

            scripts.Add(content.GetContent());
            output.SuppressOutput();
        }
    }
}
