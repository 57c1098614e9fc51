/*
 * Filter panel component that writes an empty div as its anchor, plus an initialization script
 * whose schema lists the model's filterable properties. The schema is built from TModel's
 * properties minus ExcludeProperties when the script is written. Builder settings must therefore
 * be in place before WriteInitializationScript runs.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using TelreTo.Selmenex.Extensions;
using TelreTo.Selmenex.Types;
using System;
using System.Collections.Generic;
using System.IO;

namespace TelreTo.Selmenex.Components.FilterPanel
{
    public class FilterPanelComponent<TModel> : ComponentBase
    {
        public string Title { get; set;}
        public string SubmitText { get; set; }
        public string BindableGrid { get; set; }
        public string ExistFilter { get; set; }
        public string[] ExcludeProperties { get; set; } = new[] { "ID", "Id", "Active" };
        public bool IsModal { get; set; }
        public bool IsGlobal { get; set; }

        public FilterPanelComponent(ViewContext viewContext) : base("FilterPanel", viewContext)
        {
        }

        /// <summary>
        /// This is the full type name of TModel; GridComponent sends the same name as its request
        /// metadata.
        /// </summary>
        public string Metadata => typeof(TModel).FullName;
        private FilterPanelDescriptor GetPanelDescriptor()
        {
            var panelDescriptor = new FilterPanelDescriptor();
            var props = typeof(TModel).AsPropertyDefinitionsForFilter(ViewContext, false, ExcludeProperties);
            panelDescriptor.IsModal = IsModal;
            panelDescriptor.Title = Title;
            panelDescriptor.Metadata = Metadata;
            panelDescriptor.Properties = props;
            return panelDescriptor;
        }
        
        protected override Dictionary<string, object> SerializeSettings()
        {
            return base.SerializeSettings();
        }

        protected override void WriteHtml(TextWriter writer)
        {
            // The div is written with no content, carrying only the id, name and HTML attributes.
            var div = HtmlGenerator.CreateTag("div", ViewContext, Id, Name, HtmlAttributes, TagRenderMode.Normal);
            div.WriteTo(writer, HtmlEncoder);
            base.WriteHtml(writer);
        }

        public override void WriteInitializationScript(TextWriter writer)
        {
            var options = SerializeSettings();
            options.Add("name", Name);
            options.Add("isGlobal", IsGlobal);
            // submitText is always added, even when null. existFilter and bindableGrid below are
            // added only when non-empty.
            options.Add("submitText", SubmitText);
            options.Add("schema", GetPanelDescriptor());
            if (!String.IsNullOrEmpty(ExistFilter))
            {
                options.Add("existFilter", ExistFilter);
            }

            if (!String.IsNullOrEmpty(BindableGrid))
            {
                options.Add("bindableGrid", BindableGrid);
            }

            writer.Write(ScriptInitializer.Initialize(Selector, ComponentSelector, options));
        }
    }
}
