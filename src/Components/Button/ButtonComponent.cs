/*
 * Renders buttons as HTML and writes their client initialization script. ButtonComponent.WriteHtml
 * fills in default data-bind, type and tabindex attributes and builds the button with an optional
 * icon. It then adds either the TextFactory output or a span holding Text. Subclasses preset Text
 * and ButtonType in their constructors. SubmitButton assigns a TextFactory just before delegating
 * to the base render, so the factory has to be set before base.WriteHtml runs.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using System;
using System.IO;
using System.Web;

namespace TelreTo.Selmenex.Components.Button
{
    // https://getbootstrap.com/docs/4.0/components/buttons/
    // http://fontawesome.io/cheatsheet/
    public class ButtonComponent : ComponentBase
    {
        /// <summary>
        /// Used as the type attribute only when HtmlAttributes has none; the subclasses set it to
        /// submit or reset.
        /// </summary>
        public string ButtonType { get; set; } = "button";

        public string IconClass { get; set; }

        public string KoBinding { get; set; }

        public string Text { get; set; }

        /// <summary>
        /// When set, its tag replaces the default span around Text; the icon, if any, still comes
        /// first.
        /// </summary>
        protected Func<TagBuilder> TextFactory { get; set; }

        public ButtonComponent(ViewContext viewContext) : base("Button", viewContext)
        {
        }

        protected override void WriteHtml(TextWriter writer)
        {
            // Each default is added only when its key is missing, so a caller's own data-bind,
            // type or tabindex wins, and a second render does not fail on a duplicate key.
            if (!string.IsNullOrEmpty(KoBinding) && !HtmlAttributes.ContainsKey("data-bind"))
            {                
                HtmlAttributes.Add("data-bind", KoBinding);
            }

            if (!HtmlAttributes.ContainsKey("type"))
            {
                HtmlAttributes.Add("type", ButtonType);
            }

            if (!HtmlAttributes.ContainsKey("tabindex"))
            {
                // A tabindex of -1 keeps the button out of the keyboard Tab order unless the
                // caller supplies another value.
                HtmlAttributes.Add("tabindex", -1);
            }
            var tagBuilder = HtmlGenerator.CreateTag("button", HtmlAttributes, TagRenderMode.Normal);
            if (!string.IsNullOrEmpty(IconClass))
            {
                var iconTagBuilder = new TagBuilder("i");
                iconTagBuilder.Attributes.Add("class", IconClass);
                tagBuilder.InnerHtml.AppendHtml(iconTagBuilder);
                // The non-breaking space separates the icon from the label text and is added only
                // when there is an icon.
                tagBuilder.InnerHtml.AppendHtml("&nbsp;");
            }
            if (TextFactory != null)
            {
                tagBuilder.InnerHtml.AppendHtml(TextFactory());
            } else
            {
                var innerTextTagBuilder = new TagBuilder("span");
                // Append HTML-encodes Text, so any markup in it shows as literal characters.
                innerTextTagBuilder.InnerHtml.Append(Text);
                tagBuilder.InnerHtml.AppendHtml(innerTextTagBuilder);
            }            
            tagBuilder.WriteTo(writer, HtmlEncoder);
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

    /// <summary>
    /// Its label switches between save and update text through the selmenexText binding on "actionName".
    /// </summary>
    public class SubmitButton : ButtonComponent
    {
        public SubmitButton(ViewContext viewContext, string text) : base(viewContext)
        {
            Text = text;
            ButtonType = "submit";
        }

        public string UpdateText { get; set; } = "Update";

        protected override void WriteHtml(TextWriter writer)
        {
            TextFactory = delegate ()
            {
                var containerBuilder = new TagBuilder("span");
                // Text and UpdateText are escaped for the single-quoted script strings, so a quote
                // in either keeps the binding valid.
                containerBuilder.Attributes.Add("data-bind", $"selmenexText: actionName, saveText: '{HttpUtility.JavaScriptStringEncode(Text)}', updateText: '{HttpUtility.JavaScriptStringEncode(UpdateText)}'");
                containerBuilder.InnerHtml.Append(Text);
                return containerBuilder;
            };
            base.WriteHtml(writer);
        }
    }

    public class ResetButton : ButtonComponent
    {
        public ResetButton(ViewContext viewContext, string text) : base(viewContext)
        {
            Text = text;
            ButtonType = "reset";
        }

        protected override void WriteHtml(TextWriter writer)
        {
            base.WriteHtml(writer);
        }
    }
}
