/*
 * Typed upload components that store the field name and value and supply the model explorer
 * through a factory that returns the captured instance. The binding variant writes no startup
 * script. Instead it serializes its settings, plus name and template target, into a data-bind
 * attribute on the upload markup, so client-side binding initializes the widget.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using TelreTo.Selmenex.Enums;
using TelreTo.Selmenex.Extensions;
using System.IO;
using System.Linq;
using System.Text;

namespace TelreTo.Selmenex.Components.Upload
{
    public class UploadComponent<TModel> : UploadComponent
    {
        public UploadComponent(
           ViewContext viewContext,
           ModelExplorer modelExplorer,
           string name,
           object value) : base(viewContext)
        {
            Name = name;
            Value = value;

            ModelExplorerFactory = () => modelExplorer;
        }
    }

    public class UploadBindingComponent<TModel> : UploadComponent<TModel>
    {
        protected string TemplateFor { get; }

        public UploadBindingComponent(
            ViewContext viewContext,
            ModelExplorer modelExplorer,
            string name,
            string templateFor,
            object value) : base(viewContext, modelExplorer, name, value)
        {
            TemplateFor = templateFor;
        }

        /// <summary>
        /// Intentionally emits nothing, because initialization travels in the data-bind attribute
        /// written by WriteHtml.
        /// </summary>
        public override void WriteInitializationScript(TextWriter writer)
        {

        }

        protected override void WriteHtml(TextWriter writer)
        {
            var settings = SerializeSettings();
            settings.Add("name", Name);
            settings.Add("templateFor", TemplateFor);
            var initializer = ScriptInitializer.Serialize(settings);
            var dataBinding = new StringBuilder();
            // The binding key is "selmenex" followed by ComponentName, and its value is the serialized
            // settings object.
            dataBinding.Append("selmenex" + ComponentName + ": " + initializer);
            // Must be added before WriteUploadHtml renders the attributes, or the binding would be
            // missing from the markup.
            HtmlAttributes["data-bind"] = dataBinding;
            WriteUploadHtml(writer);
        }
    }
}
