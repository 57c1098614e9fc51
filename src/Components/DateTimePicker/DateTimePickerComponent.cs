/*
 * Renders a text input in the same Bootstrap input group as the date picker, then writes a script
 * that starts the client date-time picker. It binds through momentDateTime with FullDateTimeFormat
 * instead of momentDate. Its settings add only the name and culture to the base settings. The
 * generic subclass just sets Name, Value and the model explorer factory.
 */
using TelreTo.Selmenex.Extensions;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace TelreTo.Selmenex.Components.DateTimePicker
{
    public class DateTimePickerComponent : ComponentBase
    {
        public string IconName { get; set; } = "fa-calendar-alt";

        /// <summary>
        /// These are Moment.js locale tokens: L is the short date and LT the short time, so the
        /// default shows both.
        /// </summary>
        public string FullDateTimeFormat { get; set; } = "L LT";

        public string Culture { get; set; }

        public bool RemoveHtmlIcon { get; set; }

        public bool AddKoBinding { get; set; } = true;

        public object Value { get; set; }

        public DateTimePickerComponent(ViewContext viewContext) : base("DateTimePicker", viewContext)
        {
            Culture = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
        }

        protected override void WriteHtml(TextWriter writer)
        {
            if (!HtmlAttributes.ContainsKey("class"))
            {
                HtmlAttributes.Add("class", "form-control");
            }

            // A data-bind supplied by the caller suppresses this one. Otherwise, with the default
            // format, it reads "{ momentDateTime: <camel-cased Name>, format: 'L LT' }".
            if (AddKoBinding && !HtmlAttributes.ContainsKey("data-bind"))
            {
                var camelCaseName = Name.ToCamelCase();
                HtmlAttributes.Add("data-bind", "{ momentDateTime: " + camelCaseName + ", format: '" + FullDateTimeFormat + "' }");
            }

            var tagBuilder = new TagBuilder("div");
            AddValidationAttributes();
            var builder = HtmlGenerator.CreateTag("input", ViewContext, Id, Name, HtmlAttributes, TagRenderMode.Normal);
            // MergeAttribute leaves a caller's type attribute in place and adds text only when
            // none exists.
            builder.MergeAttribute("type", "text");
            tagBuilder.InnerHtml.AppendHtml(builder);
            var arrangeClass = "selmenex-component custom-datepicker full-width input-group";

            if (!RemoveHtmlIcon)
            {
                var htmlIconBuilder = new TagBuilder("div");
                htmlIconBuilder.AddCssClass("input-group-append");
                var htmlSpanBuilder = new TagBuilder("span");
                htmlSpanBuilder.AddCssClass("input-group-text");
                // IconName goes in as raw HTML after the far prefix, so it is not encoded.
                htmlSpanBuilder.InnerHtml.AppendHtml("<i class=\"far " + IconName + "\"></i>");
                htmlIconBuilder.InnerHtml.AppendHtml(htmlSpanBuilder);
                tagBuilder.InnerHtml.AppendHtml(htmlIconBuilder);
            }
            tagBuilder.AddCssClass(arrangeClass);
            tagBuilder.WriteTo(writer, HtmlEncoder);
            // The base output comes after the input group has been written.
            base.WriteHtml(writer);
        }

        public override void WriteInitializationScript(TextWriter writer)
        {
            var settings = SerializeSettings(); 
            writer.Write(
                ScriptInitializer.Initialize(
                    Selector,
                    ComponentSelector,
                    settings)
            );
        }

        protected override Dictionary<string, object> SerializeSettings()
        {
            var result = base.SerializeSettings();
            // The name is always sent; the culture is sent only when non-empty, such as en under
            // an en-US UI culture.
            result.Add("name", Name);
            if (!string.IsNullOrEmpty(Culture))
            {
                result.Add("culture", Culture);
            }
            return result;
        }
    }

    public class DateTimePickerComponent<TModel> : DateTimePickerComponent
    {
        public DateTimePickerComponent(
            ViewContext viewContext,
            ModelExplorer modelExplorer,
            string name,
            object value) : base(viewContext)
        {
            Name = name;
            ModelExplorerFactory = () => modelExplorer;
            Value = value;
        }
    }
}
