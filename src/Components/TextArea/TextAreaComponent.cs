/*
 * Renders a textarea with HtmlHelper.TextArea, passing Name, Value, Rows, Columns and
 * HtmlAttributes. Before that it fills in a default "form-control" class, a "selmenexValue"
 * data-bind and the validation attributes, and afterwards it appends ComponentBase's output. The
 * initialization script is written separately.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using TelreTo.Selmenex.Extensions;
using System.IO;

namespace TelreTo.Selmenex.Components.TextArea
{
    public class TextAreaBuilder : ComponentBuilderBase<TextAreaComponent, TextAreaBuilder>
    {
        public TextAreaBuilder(TextAreaComponent component) : base(component) { }

        public TextAreaBuilder Rows(int value)
        {
            Component.Rows = value;
            return this;
        }

        public TextAreaBuilder Columns(int value)
        {
            Component.Columns = value;
            return this;
        }

        public TextAreaBuilder Value(string value)
        {
            Component.Value = value;
            return this;
        }

        public TextAreaBuilder KoBinding(bool value = true)
        {
            Component.AddKoBinding = value;
            return this;
        }
    }

    /// <summary>
    /// Adds nothing but the model-typed constructor; Value is still set through the string setter
    /// of the base builder.
    /// </summary>
    public class TextAreaBuilder<TModel> : TextAreaBuilder
    {
        public TextAreaBuilder(TextAreaComponent<TModel> component)
            : base(component) { }
    }

    public class TextAreaComponent : ComponentBase
    {
        public string Value { get; set; }
        /// <summary>
        /// Rows and Columns start at 0 unless set through the builder, and they are passed to
        /// HtmlHelper.TextArea unchanged.
        /// </summary>
        public int Rows { get; set; }
        public int Columns { get; set; }
        public bool AddKoBinding { get; set; } = true;

        public TextAreaComponent(ViewContext viewContext)
            : base("TextArea", viewContext)
        {
        }

        protected override void WriteHtml(TextWriter writer)
        {
            // The defaults are added to HtmlAttributes itself and only when their keys are
            // missing. Values set by the caller are therefore kept, and a repeated render finds
            // the defaults already present.
            if (!HtmlAttributes.ContainsKey("class"))
            {
                HtmlAttributes.Add("class", "form-control");
            }

            // With binding on, the camel-cased Name becomes the bound field, as in "selmenexValue:
            // notes" for Name "Notes".
            if (AddKoBinding && !HtmlAttributes.ContainsKey("data-bind"))
            {
                var viewModelField = Name.ToCamelCase();
                HtmlAttributes.Add("data-bind", "selmenexValue: " + viewModelField);
            }

            AddValidationAttributes();

            HtmlHelper
                .TextArea(Name, Value, Rows, Columns, HtmlAttributes)
                .WriteTo(writer, HtmlEncoder);

            base.WriteHtml(writer);
        }

        public override void WriteInitializationScript(TextWriter writer)
        {
            var settings = SerializeSettings();
            writer.Write(ScriptInitializer.Initialize(Selector, ComponentSelector, settings));
        }
    }

    public class TextAreaComponent<TModel> : TextAreaComponent
    {
        public TextAreaComponent(
            ViewContext viewContext,
            ModelExplorer modelExplorer, 
            string name, 
            string value)
            : base(viewContext)
        {
            Name = name;
            Value = value;
            ModelExplorerFactory = () => modelExplorer;
        }
    }
}
