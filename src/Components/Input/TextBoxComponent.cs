/*
 * Builds and renders text inputs. The builders record the value, events, email flag and binding
 * choice on a TextBoxComponent. WriteTextBoxHtml then fills in a default class and data-bind in
 * HtmlAttributes before handing them to HtmlHelper.TextBox. The binding variant instead puts the
 * component settings as JSON inside data-bind and writes no separate initialization script, while
 * the plain component writes one through ScriptInitializer.
 */
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using TelreTo.Selmenex.Extensions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace TelreTo.Selmenex.Components.Input
{
    public class TextBoxBuilder : ComponentBuilderBase<TextBoxComponent, TextBoxBuilder>
    {
        public TextBoxBuilder(TextBoxComponent component) : base(component) { }

        public TextBoxBuilder Value(object value)
        {
            Component.Value = value;
            return this;
        }

        /// <summary>
        /// The event builder wraps the component's own Events dictionary, so any handlers the
        /// configurator adds are stored directly on the component.
        /// </summary>
        public TextBoxBuilder Events(Action<TextBoxEventBuilder> configurator)
        {
            configurator.Invoke(new TextBoxEventBuilder(Component.Events));
            return this;
        }

        public TextBoxBuilder KoBinding(bool value = true)
        {
            Component.AddKoBinding = value;
            return this;
        }

        public TextBoxBuilder IsEmail(bool value = true)
        {
            Component.IsEmail = value;
            return this;
        }
    }

    public class TextBoxBuilder<TModel> : TextBoxBuilder
    {
        public TextBoxBuilder(TextBoxComponent<TModel> component) : base(component) { }

        public TextBoxBuilder<TModel> Value(TModel value)
        {
            Component.Value = value;
            return this;
        }
    }

    public class TextBoxBindingBuilder<TModel> : TextBoxBuilder<TModel>
    {
        public TextBoxBindingBuilder(TextBoxBindingComponent<TModel> component) : base(component) { }

        /// <summary>
        /// Hides the inherited Value with the same signature so a call chain keeps returning the
        /// binding builder type.
        /// </summary>
        public new TextBoxBindingBuilder<TModel> Value(TModel value)
        {
            Component.Value = value;
            return this;
        }
    }

    public class TextBoxComponent : ComponentBase
    {
        public object Value { get; set; }
        public bool IsEmail { get; set; }
        /// <summary>
        /// Defaults to on. KoBinding(false) stops WriteTextBoxHtml from adding its selmenexValue
        /// data-bind.
        /// </summary>
        public bool AddKoBinding { get; set; } = true;

        public TextBoxComponent(ViewContext viewContext)
            : base("TextBox", viewContext)
        {
        }

        /// <summary>
        /// Changes HtmlAttributes in place, adding a key only when it is absent. A class or
        /// data-bind set by the caller therefore wins, and a later render finds the defaults
        /// already present. Validation attributes are added after the defaults and before the tag
        /// is generated.
        /// </summary>
        protected void WriteTextBoxHtml(TextWriter writer)
        {
            if (!HtmlAttributes.ContainsKey("class"))
            {
                HtmlAttributes.Add("class", "form-control");
            }

            if (AddKoBinding && !HtmlAttributes.ContainsKey("data-bind"))
            {
                var viewModelField = Name.ToCamelCase();
                HtmlAttributes.Add("data-bind", "selmenexValue: " + viewModelField);
            }

            AddValidationAttributes();

            HtmlHelper
                .TextBox(Name, Value, HtmlAttributes)
                .WriteTo(writer, HtmlEncoder);
        }

        protected override void WriteHtml(TextWriter writer)
        {
            WriteTextBoxHtml(writer);
            base.WriteHtml(writer);
        }

        public override void WriteInitializationScript(TextWriter writer)
        {
            var settings = SerializeSettings();
            writer.Write(ScriptInitializer.Initialize(Selector, ComponentSelector, settings));
        }
    }

    public class TextBoxComponent<TModel> : TextBoxComponent
    {
        public TextBoxComponent(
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

    public class TextBoxBindingComponent<TModel> : TextBoxComponent<TModel>
    {
        public TextBoxBindingComponent(
            ViewContext viewContext, 
            ModelExplorer modelExplorer, 
            string name, 
            object value)
            : base(viewContext, modelExplorer, name, value)
        {
        }

        /// <summary>
        /// Writes nothing; the settings are serialized into the data-bind attribute in WriteHtml
        /// instead.
        /// </summary>
        public override void WriteInitializationScript(TextWriter writer)
        {
        }

        /// <summary>
        /// Builds "selmenexValue: &lt;field&gt;, selmenex&lt;ComponentName&gt;: &lt;settings
        /// JSON&gt;", adding the component Id as "name" when the settings lack one. Unlike
        /// TextBoxComponent.WriteHtml, it goes straight to WriteTextBoxHtml and does not call
        /// ComponentBase.WriteHtml.
        /// </summary>
        protected override void WriteHtml(TextWriter writer)
        {
            var viewModelField = Name.ToCamelCase();
            var settings = SerializeSettings();

            if (!settings.TryGetValue("name", out _))
            {
                settings.Add("name", Id);
            }

            var settingsJson = ScriptInitializer.Serialize(settings);
            var builder = new StringBuilder();
            builder.Append("selmenexValue: " + viewModelField);
            builder.Append(", selmenex" + ComponentName + ": " + settingsJson);
            // Replaces a data-bind that is already present.
            HtmlAttributes["data-bind"] = builder;
            // Because data-bind is now set, WriteTextBoxHtml skips its plain selmenexValue binding.
            WriteTextBoxHtml(writer);
        }
    }

    public class TextBoxEventBuilder : EventBuilder
    {
        public TextBoxEventBuilder(IDictionary<string, object> events)
            : base(events)
        {
        }
    }
}
