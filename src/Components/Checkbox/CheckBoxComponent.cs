/*
 * Renders a Bootstrap custom checkbox inside a label and writes its client initialization script.
 * WriteCheckboxHtml drives rendering. It adds the required class, asks GenerateCheckBox for the
 * input and lets AddSharedHtmlAttributes attach the Knockout checked binding. It then wraps the
 * input and a label span according to Direction. The generic subclass supplies the name, value and
 * model explorer. The binding subclass instead packs its settings into data-bind and writes no
 * script.
 */
using TelreTo.Selmenex.Extensions;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using TelreTo.Selmenex.Enums;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace TelreTo.Selmenex.Components.Checkbox
{
    public class CheckBoxComponent : ComponentBase
    {
        public object Value { get; set; }

        public string Label { get; set; }

        public bool IsRequired { get; set; }

        /// <summary>
        /// Null means undecided. GenerateCheckBox then uses the model value if it parses as a
        /// boolean, and consults view data only when there is no model explorer.
        /// </summary>
        public bool? IsChecked { get; set; }

        public string CheckedValueBinding { get; set; }

        public CheckableDirection Direction { get; set; }

        public bool AddKoBinding { get; set; } = true;

        public CheckBoxComponent(ViewContext viewContext) : base("CheckBox", viewContext)
        {
        }

        /// <summary>
        /// Returns null for null input and passes a dictionary through as the same instance, so
        /// removing keys later changes that dictionary. Any other object has its properties turned
        /// into attributes.
        /// </summary>
        protected static IDictionary<string, object> GetHtmlAttributeDictionaryOrNull(object htmlAttributes)
        {
            IDictionary<string, object> result = null;
            if (htmlAttributes != null)
            {
                result = htmlAttributes as IDictionary<string, object>;
                if (result == null)
                {
                    result = Microsoft.AspNetCore.Mvc.ViewFeatures.HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes);
                }
            }
            return result;
        }

        protected TagBuilder GenerateCheckBox(string expression, bool? isChecked, object htmlAttributes)
        {
            var modelExplorer = ModelExplorerFactory?.Invoke();

            // A model value that parses as a boolean overrides the isChecked argument. For
            // example, a model of true or the string "False" gives true or false, while a value
            // such as 5 leaves isChecked unchanged.
            if (modelExplorer != null && modelExplorer.Model != null
                && bool.TryParse(modelExplorer.Model.ToString(), out bool checkedValue))
            {
                isChecked = checkedValue;
            }

            var htmlAttributesDictionary = GetHtmlAttributeDictionaryOrNull(htmlAttributes);
            // Once the checked state is known, any checked entry in the attributes is removed so
            // it cannot contradict isChecked.
            if (isChecked != null && htmlAttributesDictionary != null)
            {
                htmlAttributesDictionary.Remove("checked");
            }

            // Without a Value the checkbox's value is "true". View data is consulted only when
            // neither a model explorer nor a checked state is available.
            return HtmlGenerator.GenerateInput(
                   ViewContext,
                   InputType.CheckBox,
                   modelExplorer,
                   expression,
                   Value ?? "true",
                   useViewData: modelExplorer == null && isChecked == null,
                   isChecked: isChecked ?? false,
                   setId: true,
                   isExplicitValue: false,
                   format: null,
                   htmlAttributes: htmlAttributesDictionary
             );
        }

        /// <summary>
        /// With CheckedValueBinding set to $data.id, the result is "checked: &lt;camel-cased
        /// Name&gt;, checkedValue: $data.id"; whitespace-only values are ignored.
        /// </summary>
        protected string GetBindingInfo()
        {
            var camelCaseName = Name.ToCamelCase();

            var binding = $"checked: {camelCaseName}";
            if (!string.IsNullOrWhiteSpace(CheckedValueBinding))
            {
                binding += $", checkedValue: {CheckedValueBinding}";
            }
            return binding;
        }

        /// <summary>
        /// Adds the checked binding only when AddKoBinding is on and the generated tag has no
        /// data-bind yet. It is virtual so subclasses can add more attributes.
        /// </summary>
        protected virtual void AddSharedHtmlAttributes(TagBuilder tagBuilder)
        {
            var attributes = tagBuilder.Attributes;

            if (AddKoBinding && !attributes.ContainsKey("data-bind"))
            {
                attributes.Add("data-bind", GetBindingInfo());
            }
        }

        protected void WriteCheckboxHtml(TextWriter writer)
        {
            // HtmlAttributes is changed in place: an existing class such as "big" becomes "big
            // required-checkbox", and with no class the required class is added on its own.
            if (IsRequired)
            {
                var requiredCheckboxClass = "required-checkbox";
                if (HtmlAttributes.TryGetValue("class", out object valueObj))
                {
                    valueObj = valueObj?.ToString() + " " + requiredCheckboxClass;
                    HtmlAttributes["class"] = valueObj;
                }
                else
                {
                    HtmlAttributes.Add("class", requiredCheckboxClass);
                }
            }

            var tagBuilder = GenerateCheckBox(Name, IsChecked, HtmlAttributes);
            AddSharedHtmlAttributes(tagBuilder);
            // The custom-control-input class, the label classes and the span below together form
            // Bootstrap's custom checkbox markup. The span is written even without a Label because
            // Bootstrap draws the visible box on custom-control-label.
            tagBuilder.AddCssClass("custom-control-input");
            var directionClass = string.Empty;
            // Any other Direction value leaves the label with no layout class and no wrapping div.
            if (Direction == CheckableDirection.Horizontally)
            {
                directionClass = " custom-control-inline ";
            }
            else if (Direction == CheckableDirection.Vertically)
            {
                directionClass = " custom-control-vertical ";
            }
            var labelTagBuilder = new TagBuilder("label");
            labelTagBuilder.Attributes.Add("class", $"selmenex-component custom-control custom-checkbox {directionClass}");
            var spanTagBuilder = new TagBuilder("span");
            spanTagBuilder.AddCssClass("custom-control-label");
            if (!string.IsNullOrEmpty(Label))
            {
                spanTagBuilder.InnerHtml.Append(Label);
            }
            labelTagBuilder.InnerHtml.AppendHtml(tagBuilder);
            labelTagBuilder.InnerHtml.AppendHtml(spanTagBuilder);
            if (Direction == CheckableDirection.Vertically)
            {
                var divParentTag = new TagBuilder("div");
                divParentTag.Attributes.Add("class", $"selmenex-component custom-controls-stacked");
                divParentTag.InnerHtml.AppendHtml(labelTagBuilder);
                divParentTag.WriteTo(writer, HtmlEncoder);
            }
            else
            {
                labelTagBuilder.WriteTo(writer, HtmlEncoder);
            }
        }

        protected override void WriteHtml(TextWriter writer)
        {
            WriteCheckboxHtml(writer);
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
    }

    public class CheckBoxComponent<TModel> : CheckBoxComponent
    {
        /// <summary>
        /// modelExplorer must not be null. Its metadata is read here to set IsRequired, and the
        /// factory returns the same explorer to GenerateCheckBox on each call.
        /// </summary>
        public CheckBoxComponent(ViewContext viewContext,
            ModelExplorer modelExplorer,
            string name,
            object value) : base(viewContext)
        {
            Name = name;
            Value = value;
            ModelExplorerFactory = () => modelExplorer;
            IsRequired = modelExplorer.Metadata.IsRequired;
        }
    }

    /// <summary>
    /// Puts the settings into the "selmenexCheckBox" binding, so no separate script is emitted and base
    /// output is skipped.
    /// </summary>
    public class CheckBoxBindingComponent<TModel> : CheckBoxComponent<TModel>
    {
        public CheckBoxBindingComponent(ViewContext viewContext,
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
            var settings = SerializeSettings();

            // A name already supplied by SerializeSettings is kept; otherwise the element Id is
            // used as the name.
            if(!settings.TryGetValue("name", out object value))
            {
                settings.Add("name", Id);
            }

            var serializedSettings = ScriptInitializer.Serialize(settings);

            StringBuilder dataBinding = new StringBuilder();
            // The checked binding comes first, followed by selmenex plus ComponentName, with the
            // serialized settings as its value.
            dataBinding.Append(GetBindingInfo());
            dataBinding.Append(", selmenex" + ComponentName + ": " + serializedSettings);
            // Setting data-bind here does not stop GetBindingInfo from adding its own, because
            // AddSharedHtmlAttributes checks the generated tag, not HtmlAttributes. It replaces a
            // data-bind the caller gave.
            HtmlAttributes["data-bind"] = dataBinding;

            // This runs after data-bind is set, so the rendered input carries the combined
            // binding.
            WriteCheckboxHtml(writer);
        }
    }
}
