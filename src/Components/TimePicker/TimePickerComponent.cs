/*
 * Renders a text input inside an input-group with a trailing clock icon and emits a startup script
 * that initializes the client time picker with its settings. WriteHtml fills in default attributes
 * first, then builds the markup, then defers to the base class. WriteInitializationScript
 * serializes the format, seconds flag, culture and optional limits and pairs them with the
 * component's selectors. The generic subclass supplies the name, value and model explorer.
 */
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using TelreTo.Selmenex.Extensions;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace TelreTo.Selmenex.Components.TimePicker
{
    public class TimePickerComponent<TModel> : TimePickerComponent
    {
        public TimePickerComponent(
            ViewContext viewContext,
            ModelExplorer modelExplorer,
            string name,
            object value)
            : base(viewContext)
        {
            Name = name;
            Value = value;

            ModelExplorerFactory = () => modelExplorer;
        }
    }

    public class TimePickerComponent : ComponentBase
    {
        public string DefaultDate { get; set; }
        public string Culture { get; set; }
        public string MinTime { get; set; }
        public string MaxTime { get; set; }
        public object Value { get; set; }
        public bool ShowSecond { get; set; }
        /// <summary>
        /// Default display format; the builder can replace it.
        /// </summary>
        public string TimeFormat { get; set; } = "HH:mm";
        /// <summary>
        /// Inserted as the second class of an "far" icon element.
        /// </summary>
        public string IconName { get; set; } = "fa-clock";

        public bool AddKoBinding { get; set; } = true;

        public TimePickerComponent(ViewContext viewContext)
            : base("TimePicker", viewContext)
        {
            // Captures the two-letter UI language at construction time, for example "en" for
            // en-US.
            Culture = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
        }

        protected override void WriteHtml(TextWriter writer)
        {
            // A caller-supplied class is kept as is; the form-control default is used only when
            // none is given.
            if (!HtmlAttributes.ContainsKey("class"))
            {
                HtmlAttributes.Add("class", "form-control");
            }

            // A caller-supplied data-bind always wins, and no binding is added when AddKoBinding
            // is off.
            if (AddKoBinding
                && !HtmlAttributes.ContainsKey("data-bind"))
            {
                var viewModelField = Name.ToCamelCase();
                // Binds the value to the view-model property named by the camel-cased field name.
                HtmlAttributes.Add("data-bind", "{ selmenexValue: " + viewModelField + " }");
            }

            // Runs before the input tag is created, so the validation attributes end up on it.
            AddValidationAttributes();

            // Generates outer div
            var div = new TagBuilder("div");
            div.AddCssClass("input-group");

            var txtBox = HtmlGenerator.CreateTag(
                "input",
                ViewContext,
                Id,
                Name,
                HtmlAttributes,
                TagRenderMode.Normal);
            txtBox.MergeAttribute("type", "text");
            div.InnerHtml.AppendHtml(txtBox);

            var inputGroupAddon = new TagBuilder("div");
            inputGroupAddon.AddCssClass("input-group-append");

            var span = new TagBuilder("span");
            span.AddCssClass("input-group-text");
            // The icon name is concatenated into raw HTML rather than encoded.
            span.InnerHtml.AppendHtml("<i class=\"far " + IconName + "\"></i>");
            inputGroupAddon.InnerHtml.AppendHtml(span);

            div.InnerHtml.AppendHtml(inputGroupAddon);

            div.WriteTo(writer, HtmlEncoder);

            // Called after the picker markup, so anything the base writes follows the input group.
            base.WriteHtml(writer);
        }

        protected override Dictionary<string, object> SerializeSettings()
        {
            // Name, format and the seconds flag are always sent. Culture, default date and the
            // limits are sent only when non-empty, leaving the client defaults in effect
            // otherwise.
            var settings = base.SerializeSettings();
            settings.Add("name", Name);
            settings.Add("timeFormat", TimeFormat);
            settings.Add("showSecond", ShowSecond);

            if (!string.IsNullOrEmpty(Culture))
            {
                settings.Add("culture", Culture);
            }

            if (!string.IsNullOrEmpty(DefaultDate))
            {
                settings.Add("defaultDate", DefaultDate);
            }

            if (!string.IsNullOrEmpty(MinTime))
            {
                settings.Add("minTime", MinTime);
            }

            if (!string.IsNullOrEmpty(MaxTime))
            {
                settings.Add("maxTime", MaxTime);
            }

            return settings;
        }

        public override void WriteInitializationScript(TextWriter writer)
        {
            var settings = SerializeSettings();
            writer.Write(ScriptInitializer.Initialize(Selector, ComponentSelector, settings));
        }
    }
}
