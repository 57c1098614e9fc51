/*
 * Renders a single radio button inside a styled label, optionally wrapped in a stacked div. The
 * builders set the value, checked state, label text, direction and binding options. WriteRadioHtml
 * works out the checked state in GenerateRadioButton, adds a "checked:" data-bind, the input class
 * and the label markup, then writes the result. RadioBindingComponent puts the settings JSON into
 * data-bind and skips the separate initialization script, while the other components write that
 * script from the serialized settings.
 */
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using TelreTo.Selmenex.Enums;
using TelreTo.Selmenex.Extensions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace TelreTo.Selmenex.Components.Radio
{
    public class RadioBuilder : ComponentBuilderBase<RadioComponent, RadioBuilder>
    {
        public RadioBuilder(RadioComponent component) : base(component) { }

        public RadioBuilder Value(object value)
        {
            Component.Value = value;

            return this;
        }

        /// <summary>
        /// An explicit state set here is honoured only when no model explorer is set. With an
        /// explorer, GenerateRadioButton always recomputes the state from the model.
        /// </summary>
        public RadioBuilder IsChecked(bool value)
        {
            Component.IsChecked = value;

            return this;
        }

        public RadioBuilder KoBinding(bool value = true)
        {
            Component.AddKoBinding = value;

            return this;
        }

        public RadioBuilder CheckedValueBinding(string value)
        {
            Component.CheckedValueBinding = value;

            return this;
        }

        /// <summary>
        /// The label text is later appended as encoded text, not as HTML.
        /// </summary>
        public RadioBuilder SetLabel(string value)
        {
            Component.Label = value;

            return this;
        }

        public RadioBuilder Direction(CheckableDirection direction)
        {
            Component.Direction = direction;
            return this;
        }
    }

    public class RadioBuilder<TModel> : RadioBuilder
    {
        public RadioBuilder(RadioComponent<TModel> component) : base(component) { }

        public RadioBuilder<TModel> Value(TModel value)
        {
            Component.Value = value;
            return this;
        }
    }

    public class RadioBindingBuilder<TModel> : RadioBuilder<TModel>
    {
        public RadioBindingBuilder(RadioBindingComponent<TModel> component) : base(component) { }
    }

    public class RadioComponent : ComponentBase
    {
        protected const string CheckmarkSpan = "<span class=\"checkmark radio-checkmark\"></span>";
        public object Value { get; set; }
        public bool? IsChecked { get; set; }
        public string Label { get; set; }
        public string CheckedValueBinding { get; set; }
        public CheckableDirection Direction { get; set; }
        public bool AddKoBinding { get; set; } = true;

        public RadioComponent(ViewContext viewContext)
            : base("Radio", viewContext)
        {
        }

        protected static IDictionary<string, object> GetHtmlAttributeDictionaryOrNull(object htmlAttributes)
        {
            IDictionary<string, object> dictionary = null;
            if (htmlAttributes != null)
            {
                dictionary = (htmlAttributes as IDictionary<string, object>) ?? Microsoft.AspNetCore.Mvc.ViewFeatures.HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes);
            }
            return dictionary;
        }

        protected static string EvalString(ViewContext viewContext, string key)
        {
            object value = viewContext.ViewData.Eval(key);
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Without a model explorer, a state given by IsChecked or by a "checked" attribute is
        /// kept. Otherwise the view-data value for the expression is compared case-insensitively
        /// with Value, so Value "Yes" and view data "yes" give checked. With an explorer, the
        /// model's ToString is compared with Value instead, overriding any explicit state, and a
        /// null model is never checked.
        /// </summary>
        protected virtual TagBuilder GenerateRadioButton(
            string expression, 
            object value, 
            bool? isChecked, 
            object htmlAttributes)
        {
            var dictionary = GetHtmlAttributeDictionaryOrNull(htmlAttributes);
            var modelExplorer = ModelExplorerFactory?.Invoke();

            if (modelExplorer == null)
            {
                if (!isChecked.HasValue && (dictionary == null || !dictionary.ContainsKey("checked")))
                {
                    // The comparison needs a value, so a null Value with nothing else deciding the
                    // state throws here.
                    if (value == null)
                    {
                        throw new ArgumentNullException("value");
                    }

                    var valueText = Convert.ToString(value, CultureInfo.CurrentCulture);
                    isChecked = string.Equals(EvalString(ViewContext, expression), valueText, StringComparison.OrdinalIgnoreCase);
                }
            }
            else
            {
                var model = modelExplorer.Model;
                var valueText = Convert.ToString(value, CultureInfo.CurrentCulture);
                isChecked = model != null && string.Equals(model.ToString(), valueText, StringComparison.OrdinalIgnoreCase);
            }

            // Once the state is known, a "checked" entry is removed so only the computed state
            // reaches the generator. Because the dictionary may be HtmlAttributes itself, the
            // entry is also gone from the component.
            if (isChecked.HasValue && dictionary != null)
            {
                dictionary.Remove("checked");
            }

            // The state is still unknown only when the attributes held "checked" and no explorer
            // was set. In that case false is passed and the attribute stays in the dictionary.
            return HtmlGenerator.GenerateInput
                (ViewContext, InputType.Radio, modelExplorer, expression, value, 
                useViewData: false, isChecked: isChecked.GetValueOrDefault(), setId: true, isExplicitValue: true, 
                format: null, htmlAttributes: dictionary);
        }

        /// <summary>
        /// Builds "checked: &lt;camel-cased Name&gt;". When CheckedValueBinding is not blank, its
        /// text is appended as given; for example "'red'" adds ", checkedValue: 'red'".
        /// </summary>
        protected string GetBindingInfo()
        {
            var viewModelField = Name.ToCamelCase();
            var bindings = "checked: " + viewModelField;

            if (!string.IsNullOrWhiteSpace(CheckedValueBinding))
            {
                bindings += ", checkedValue: " + CheckedValueBinding; 
            }

            return bindings;
        }

        protected virtual void AddSharedHtmlAttributes(TagBuilder tagBuilder)
        {
            var attributes = tagBuilder.Attributes;

            if (AddKoBinding && !attributes.ContainsKey("data-bind"))
            {
                attributes.Add("data-bind", GetBindingInfo());
            }
        }

        /// <summary>
        /// The label gets class "selmenex-component custom-control custom-radio" plus a direction
        /// class and holds the input followed by a text span; the span is written even when Label
        /// is empty. Horizontal adds "custom-control-inline", vertical adds
        /// "custom-control-vertical" and a "custom-controls-stacked" wrapper div, and any other
        /// value adds neither.
        /// </summary>
        protected void WriteRadioHtml(TextWriter writer)
        {
            var radioButton = GenerateRadioButton(Name, Value, IsChecked, HtmlAttributes);
            // Runs after generation so the check for an existing data-bind sees attributes merged
            // in from HtmlAttributes.
            AddSharedHtmlAttributes(radioButton);
            radioButton.AddCssClass("custom-control-input");

            var direction = string.Empty;
            if(Direction == CheckableDirection.Horizontally)
            {
                direction = " custom-control-inline ";
            }
            else if (Direction == CheckableDirection.Vertically)
            {
                direction = " custom-control-vertical ";
            }

            var radioButtonLabel = new TagBuilder("label");
            radioButtonLabel.Attributes.Add("class", "selmenex-component custom-control custom-radio " + direction);
            var labelSpan = new TagBuilder("span");
            labelSpan.AddCssClass("custom-control-label");
            if (!string.IsNullOrEmpty(Label))
            {
                labelSpan.InnerHtml.Append(Label);
            }

            radioButtonLabel.InnerHtml.AppendHtml(radioButton);
            radioButtonLabel.InnerHtml.AppendHtml(labelSpan);

            if (Direction == CheckableDirection.Vertically)
            {
                var stackBoundDiv = new TagBuilder("div")
                {
                    Attributes = { { "class", "selmenex-component custom-controls-stacked" } }
                };
                stackBoundDiv.InnerHtml.AppendHtml(radioButtonLabel);
                stackBoundDiv.WriteTo(writer, HtmlEncoder);
            }
            else
            {
                radioButtonLabel.WriteTo(writer, HtmlEncoder);
            }
        }

        protected override void WriteHtml(TextWriter writer)
        {
            WriteRadioHtml(writer);
            base.WriteHtml(writer);
        }

        public override void WriteInitializationScript(TextWriter writer)
        {
            var settings = SerializeSettings();
            writer.Write(ScriptInitializer.Initialize(Selector, ComponentSelector, settings));
        }
    }
    public class RadioComponent<TModel> : RadioComponent
    {
        public RadioComponent(
            ViewContext viewContext,
            ModelExplorer modelExplorer, 
            string name, 
            object value)
            : base(viewContext)
        {
            Name = name;
            Value = value;
            // When the captured explorer is not null, GenerateRadioButton takes the
            // model-comparison branch.
            ModelExplorerFactory = () => modelExplorer;
        }
    }

    public class RadioBindingComponent<TModel> : RadioComponent<TModel>
    {
        public RadioBindingComponent(
            ViewContext viewContext,
            ModelExplorer modelExplorer, 
            string name, 
            object value)
            : base(viewContext, modelExplorer, name, value)
        {
        }

        /// <summary>
        /// Writes nothing; the settings go into the data-bind attribute built in WriteHtml instead.
        /// </summary>
        public override void WriteInitializationScript(TextWriter writer)
        {
        }

        /// <summary>
        /// Joins the GetBindingInfo text with ", selmenex&lt;ComponentName&gt;: &lt;settings
        /// JSON&gt;", adding the component Id as "name" when the settings lack one. Because the
        /// input then carries data-bind, AddSharedHtmlAttributes leaves it alone.
        /// ComponentBase.WriteHtml is not called.
        /// </summary>
        protected override void WriteHtml(TextWriter writer)
        {
            var settings = SerializeSettings();

            if (!settings.TryGetValue("name", out _))
            {
                settings.Add("name", Id);
            }

            var settingsJson = ScriptInitializer.Serialize(settings);
            var builder = new StringBuilder();
            builder.Append(GetBindingInfo());
            builder.Append(", selmenex" + ComponentName + ": " + settingsJson);
            // Replaces a data-bind that HtmlAttributes already holds.
            HtmlAttributes["data-bind"] = builder;
            WriteRadioHtml(writer);
        }
    }
}
