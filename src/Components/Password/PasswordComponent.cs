/*
 * Renders a password input. The builders set Value and the binding flag. WriteHtml generates the
 * input tag from Name, Value and HtmlAttributes with the HTML generator, adds a value data-bind
 * when needed, and writes the tag before ComponentBase's output. The generic component fixes the
 * name, value and model explorer at construction, and the initialization script is written
 * separately from the serialized settings.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using TelreTo.Selmenex.Extensions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace TelreTo.Selmenex.Components.Password
{
    public class PasswordBuilder : ComponentBuilderBase<PasswordComponent, PasswordBuilder>
    {
        public PasswordBuilder(PasswordComponent component) : base(component) { }

        public PasswordBuilder Value(object value)
        {
            Component.Value = value;
            return this;
        }

        public PasswordBuilder KoBinding(bool value = true)
        {
            Component.AddKoBinding = value;
            return this;
        }
    }

    public class PasswordBuilder<TModel> : PasswordBuilder
    {
        public PasswordBuilder(PasswordComponent<TModel> component) : base(component) { }

        public PasswordBuilder<TModel> Value(TModel value)
        {
            Component.Value = value;
            return this;
        }
    }

    public class PasswordComponent : ComponentBase
    {
        public object Value { get; set; }
        public bool AddKoBinding { get; set; } = true;

        public PasswordComponent(ViewContext viewContext)
            : base("Password", viewContext)
        {
        }

        /// <summary>
        /// Returns the caller's dictionary itself when given one, converts an anonymous object into
        /// a new dictionary, and passes null through.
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

        protected virtual TagBuilder GeneratePassword(
            string expression, 
            object value, 
            object htmlAttributes)
        {
            // Null unless a factory was set, as PasswordComponent<TModel> does in its constructor.
            var modelExplorer = ModelExplorerFactory?.Invoke();
            var dictionary = GetHtmlAttributeDictionaryOrNull(htmlAttributes);

            // useViewData is false, so the generator never fills the value from view data or the
            // model; only the explicit Value is used.
            return HtmlGenerator.GenerateInput(ViewContext, InputType.Password,
                modelExplorer, expression, value, useViewData: false,
                isChecked: false, setId: true, isExplicitValue: true,
                format: null, htmlAttributes: dictionary);
        }

        /// <summary>
        /// Skips the binding when it is turned off or the tag already carries a data-bind from
        /// HtmlAttributes, so an explicit binding is kept.
        /// </summary>
        protected virtual void AddSharedHtmlAttributes(TagBuilder tagBuilder)
        {
            var attributes = tagBuilder.Attributes;
            if (AddKoBinding && !attributes.ContainsKey("data-bind"))
            {
                var viewModelField = Name.ToCamelCase();
                // Example: a field named "Password" gives "{ selmenexValue: password }".
                attributes.Add("data-bind", "{ selmenexValue: " + viewModelField + " }");
            }
        }

        protected override void WriteHtml(TextWriter writer)
        {
            // Generating the tag first lets the shared-attributes step see a data-bind merged in
            // from HtmlAttributes.
            TagBuilder passwordTag = GeneratePassword(Name, Value, HtmlAttributes);
            AddSharedHtmlAttributes(passwordTag);

            passwordTag.WriteTo(writer, HtmlEncoder);

            base.WriteHtml(writer);
        }

        public override void WriteInitializationScript(TextWriter writer)
        {
            var settings = SerializeSettings();
            writer.Write(ScriptInitializer.Initialize(Selector, ComponentSelector, settings));
        }
    }
    public class PasswordComponent<TModel> : PasswordComponent
    {
        public PasswordComponent(
            ViewContext viewContext,
            ModelExplorer modelExplorer, 
            string name, 
            object value)
            : base(viewContext)
        {
            Name = name;
            Value = value;
            // The lambda returns the explorer captured here on every call.
            ModelExplorerFactory = () => modelExplorer;
        }
    }
}
