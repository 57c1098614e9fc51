/*
 * Renders a Bootstrap form group: a div with class form-group holding a label and a div that wraps
 * the inputs produced by a caller-supplied function. That function receives a
 * BootstrapComponentFactory bound to this group, so its inputs share the group's name and model
 * explorer. After its HTML the group writes the base output, and WriteInitializationScript writes
 * its serialized settings.
 */
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using TelreTo.Contracts;
using TelreTo.Selmenex.Extensions;
using System;
using System.IO;
using System.Linq;

namespace TelreTo.Selmenex.Components.Bootstrap
{
    public abstract class BootstrapFormGroupComponent : ComponentBase
    {
        /// <summary>
        /// Both classes default to empty, so the class attributes are always written, possibly
        /// empty.
        /// </summary>
        public string LabelClass { get; set; } = "";

        public string InputDivClass { get; set; } = "";

        public BootstrapFormGroupComponent(ViewContext viewContext) : 
            base("BootstrapFormGroup", viewContext)
        {
        }
    }

    public class BootstrapFormGroupComponent<TModel> : BootstrapFormGroupComponent
    {
        protected Func<BootstrapComponentFactory<TModel>, IHtmlContent> HtmlContentFactory { get; }

        protected BootstrapComponentFactory<TModel> Factory { get; }

        public PropertyDescriptorAttribute PropertyDescriptorAttribute { get; }

        public BootstrapFormGroupComponent(
            ViewContext viewContext,
            ModelExplorer modelExplorer,
            Func<BootstrapComponentFactory<TModel>, IHtmlContent> func,
            string name) : base(viewContext)
        {
            Name = name;
            ModelExplorerFactory = () => modelExplorer;
            // The factory receives this group itself and reads its name and explorer when its
            // methods run, not here.
            Factory = new BootstrapComponentFactory<TModel>(this);
            HtmlContentFactory = func;
            if (modelExplorer.Metadata is Microsoft.AspNetCore.Mvc.ModelBinding.Metadata.DefaultModelMetadata metaData)
            {
                var attributes = metaData.Attributes.Attributes;
                PropertyDescriptorAttribute = attributes.OfType<PropertyDescriptorAttribute>().FirstOrDefault();
            }
        }

        protected override void WriteHtml(TextWriter writer)
        {
            var modelExplorer = ModelExplorerFactory?.Invoke();
            var labelText = Name;
            if (modelExplorer != null)
            {
                // The label shows the display name, else the property name; without an explorer it
                // shows the group's Name.
                labelText = modelExplorer.Metadata.DisplayName ?? modelExplorer.Metadata.PropertyName;
            }

            var baseDiv = new TagBuilder("div")
            {
                Attributes =
                {
                    ["class"] = $"form-group"
                }
            };

            var labelTag = new TagBuilder("label");
            labelTag.Attributes.Add("class", LabelClass);
            // Append encodes the text, so markup in a display name shows as text.
            labelTag.InnerHtml.Append(labelText);
            baseDiv.InnerHtml.AppendHtml(labelTag);

            var inputDivTag = new TagBuilder("div");
            inputDivTag.Attributes.Add("class", InputDivClass);
            // With no content function the input div is written empty.
            if (HtmlContentFactory != null)
            {
                inputDivTag.InnerHtml.AppendHtml(HtmlContentFactory(Factory));
            }

            baseDiv.InnerHtml.AppendHtml(inputDivTag);
            baseDiv.WriteTo(writer, HtmlEncoder);

            base.WriteHtml(writer);
        }

        public override void WriteInitializationScript(TextWriter writer)
        {
            var settings = SerializeSettings();
            writer.Write(ScriptInitializer.Initialize(Selector, ComponentSelector, settings));
        }
    }
}
