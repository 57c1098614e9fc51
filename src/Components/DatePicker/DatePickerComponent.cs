/*
 * Renders a text input inside a Bootstrap input group with an optional calendar icon, and writes a
 * script that starts the client date picker with serialized settings. WriteDatePickerHtml builds
 * the markup and is shared by two components. The plain component calls the base output
 * afterwards. The binding component puts its settings into data-bind instead of writing a script.
 * SerializeSettings extends the base settings with the name, the culture and only those options
 * that are set.
 */
using TelreTo.Selmenex.Extensions;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace TelreTo.Selmenex.Components.DatePicker
{
    public class DatePickerComponent : ComponentBase
    {
        public string IconName { get; set; } = "fa-calendar-alt";

        public string DefaultDate { get; set; }

        /// <summary>
        /// A Moment.js format string placed in the momentDate binding; L is Moment's locale-aware
        /// short date.
        /// </summary>
        public string MomentDateFormat { get; set; } = "L";

        public string Culture { get; set; }

        public bool RemoveHtmlIcon { get; set; }

        public bool AddKoBinding { get; set; } = true;

        public bool ChangeYear { get; set; }

        public bool ChangeMonth { get; set; }

        public DateTime? Min { get; set; }

        public DateTime? Max { get; set; }

        public object Value { get; set; }

        public DatePickerComponent(ViewContext viewContext) : base("DatePicker", viewContext)
        {
            // The two-letter language of the current UI culture, such as de for de-DE, is sent as
            // the culture setting.
            Culture = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
        }

        /// <summary>
        /// Writes only markup; each caller decides whether base output follows.
        /// </summary>
        protected void WriteDatePickerHtml(TextWriter writer)
        {
            if (!HtmlAttributes.ContainsKey("class"))
            {
                HtmlAttributes.Add("class", "form-control");
            }

            // With the default format this gives "{ momentDate: <camel-cased Name>, format: 'L'
            // }"; a data-bind supplied by the caller suppresses it.
            if (AddKoBinding && !HtmlAttributes.ContainsKey("data-bind"))
            {
                var camelCaseName = Name.ToCamelCase();
                HtmlAttributes.Add("data-bind", "{ momentDate: " + camelCaseName + ", format: '" + MomentDateFormat + "' }");
            }

            var tagBuilder = new TagBuilder("div");
            AddValidationAttributes();
            var builder = HtmlGenerator.CreateTag("input", ViewContext, Id, Name, HtmlAttributes, TagRenderMode.Normal);
            // MergeAttribute does not replace an existing value, so a type given in HtmlAttributes
            // is kept.
            builder.MergeAttribute("type", "text");
            tagBuilder.InnerHtml.AppendHtml(builder);
            var arrangeClass = "selmenex-component custom-datepicker full-width input-group";

            if (!RemoveHtmlIcon)
            {
                var htmlIconBuilder = new TagBuilder("div");
                htmlIconBuilder.AddCssClass("input-group-append");
                var htmlSpanBuilder = new TagBuilder("span");
                htmlSpanBuilder.AddCssClass("input-group-text");
                // IconName is inserted as raw HTML inside the class attribute, so it is not
                // encoded.
                htmlSpanBuilder.InnerHtml.AppendHtml("<i class=\"far " + IconName + "\"></i>");
                htmlIconBuilder.InnerHtml.AppendHtml(htmlSpanBuilder);
                tagBuilder.InnerHtml.AppendHtml(htmlIconBuilder);
            }
            tagBuilder.AddCssClass(arrangeClass);
            tagBuilder.WriteTo(writer, HtmlEncoder);
        }

        protected override void WriteHtml(TextWriter writer)
        {
            WriteDatePickerHtml(writer);
            base.WriteHtml(writer);
        }

        protected override Dictionary<string, object> SerializeSettings()
        {
            // Keys are added with Add, so a key already present in the base settings would make it
            // throw. The name is always sent; the other keys are sent only when set.
            var result = base.SerializeSettings();
            result.Add("name", Name);
            if (!string.IsNullOrEmpty(Culture))
            {
                result.Add("culture", Culture);
            }
            if (ChangeYear)
            {
                result.Add("changeYear", true);
            }
            if (ChangeMonth)
            {
                result.Add("changeMonth", true);
            }
            if (!string.IsNullOrEmpty(DefaultDate))
            {
                result.Add("defaultDate", DefaultDate);
            }
            if (Min != null)
            {
                result.Add("minDate", Min);
            }
            if (Max != null)
            {
                result.Add("maxDate", Max);
            }

            return result;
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
    }

    /// <summary>
    /// Name must be set before rendering, because the Knockout binding is derived from it by
    /// ToCamelCase.
    /// </summary>
    public class DatePickerComponent<TModel> : DatePickerComponent
    {
        public DatePickerComponent(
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

    /// <summary>
    /// Sends its settings through the Knockout "selmenexDatePicker" binding handler, so it writes no
    /// initialization script and no base output.
    /// </summary>
    public class DatePickerBindingComponent<TModel> : DatePickerComponent<TModel>
    {
        public DatePickerBindingComponent(
            ViewContext viewContext,
            ModelExplorer modelExplorer,
            string name,
            object value) : base(viewContext, modelExplorer, name, value)
        {
        }

        public override void WriteInitializationScript(TextWriter writer)
        {
        }

        protected override void WriteHtml(TextWriter writer)
        {
            // Here selmenexValue drives the value, and the plain momentDate binding is not generated
            // because data-bind is already taken.
            var camelCaseName = Name.ToCamelCase();
            // The same SerializeSettings output that the plain component sends in its script is
            // serialized into the binding here, including name, culture and any options that are
            // set.
            var settings = SerializeSettings();
            var serializedSettings = ScriptInitializer.Serialize(settings);
            StringBuilder dataBinding = new StringBuilder();
            dataBinding.Append("selmenexValue: " + camelCaseName);
            // For a Name of "BirthDate" this gives "selmenexValue: birthDate, selmenexDatePicker:
            // {...serialized settings...}".
            dataBinding.Append(", selmenex" + ComponentName + ": " + serializedSettings);
            // Replaces a data-bind the caller supplied.
            HtmlAttributes["data-bind"] = dataBinding;
            // Only the form-control class default, the input group and the icon still come from
            // the shared method.
            WriteDatePickerHtml(writer);
        }
    }
}
