/*
 * Renders a hidden input. The builders only set fields on a HiddenComponent, and WriteHtml later
 * turns Name, Value and HtmlAttributes into an input tag through the HTML generator, adds a
 * data-bind when needed, and writes the tag before the base class output. The generic component
 * fixes Name, Value and the model explorer when it is constructed. WriteInitializationScript
 * separately emits the client setup from the serialized settings.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using TelreTo.Selmenex.Extensions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace TelreTo.Selmenex.Components.Hidden
{
    public class HiddenBuilder : ComponentBuilderBase<HiddenComponent, HiddenBuilder>
    {
        public HiddenBuilder(HiddenComponent component) : base(component) { }

        public HiddenBuilder Value(object value)
        {
            Component.Value = value;
            return this;
        }

        public HiddenBuilder KoBinding(bool value = true)
        {
            Component.AddKoBinding = value;
            return this;
        }
    }

    public class HiddenBuilder<TModel> : HiddenBuilder
    {
        public HiddenBuilder(HiddenComponent<TModel> component) : base(component) { }

        public HiddenBuilder<TModel> Value(TModel value)
        {
            Component.Value = value;
            return this;
        }
    }

    public class HiddenComponent : ComponentBase
    {
        public object Value { get; set; }
        public bool AddKoBinding { get; set; } = true;

        public HiddenComponent(ViewContext viewContext)
            : base("Hidden", viewContext)
        {
        }

        /// <summary>
        /// Returns the caller's own instance when the argument is already a dictionary, so later
        /// changes reach that collection. An anonymous object is converted into a new dictionary,
        /// and null is passed through as null.
        /// </summary>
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

        protected virtual TagBuilder GenerateHidden(
            string expression, 
            object value, 
            object htmlAttributes)
        {
            // Byte arrays are written as Base64 text, so bytes 1, 2, 3 become "AQID".
            var bytes = value as byte[];
            if (bytes != null)
            {
                value = Convert.ToBase64String(bytes);
            }

            // HiddenComponent<TModel> sets this factory. When no factory is set, the explorer
            // passed on is null.
            var modelExplorer = ModelExplorerFactory?.Invoke();
            var dictionary = GetHtmlAttributeDictionaryOrNull(htmlAttributes);

            // useViewData is true only when Value is null, so a missing value lets the generator
            // look it up by the expression instead of writing an explicit one.
            return HtmlGenerator.GenerateInput
                (ViewContext, InputType.Hidden, modelExplorer, expression, value, 
                value == null, isChecked: false, setId: true, isExplicitValue: true, 
                format: null, htmlAttributes: dictionary);
        }

        /// <summary>
        /// Adds data-bind "{ efaValue: &lt;camel-cased Name&gt; }" only when binding is on and the
        /// generated tag has no data-bind yet, so a binding passed in HtmlAttributes is kept.
        /// </summary>
        protected virtual void AddSharedHtmlAttributes(TagBuilder tagBuilder)
        {
            var attributes = tagBuilder.Attributes;
            if (AddKoBinding && !attributes.ContainsKey("data-bind"))
            {
                var viewModelField = Name.ToCamelCase();
                attributes.Add("data-bind", "{ efaValue: " + viewModelField + " }");
            }
        }

        protected override void WriteHtml(TextWriter writer)
        {
            // The tag is generated first so the data-bind check sees attributes merged in from
            // HtmlAttributes. Then the tag is written, followed by whatever
            // ComponentBase.WriteHtml adds.
            TagBuilder hiddenTag = GenerateHidden(Name, Value, HtmlAttributes);
            AddSharedHtmlAttributes(hiddenTag);

            hiddenTag.WriteTo(writer, HtmlEncoder);

            base.WriteHtml(writer);
        }

        public override void WriteInitializationScript(TextWriter writer)
        {
            var settings = SerializeSettings();
            writer.Write(ScriptInitializer.Initialize(Selector, ComponentSelector, settings));
        }
    }
    public class HiddenComponent<TModel> : HiddenComponent
    {
        public HiddenComponent(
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
}
