/*
 * Base for server-rendered UI components: it gets its helpers from the request services through
 * the ViewContext, holds the HTML attributes and client-side events, builds a sanitized element id
 * and a '#id' selector, and writes a script block. The constructor must run Initialize after
 * ViewContext is set, because every GetService call reads ViewContext and id sanitizing later
 * reads HtmlHelper. Rendering runs SettingsCallback, then WriteHtml, which wraps the subclass's
 * WriteInitializationScript in script tags. Render targets the view's writer, and ToHtmlString
 * captures the same output as a string.
 */
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using TelreTo.Selmenex.Components.Interfaces;
using TelreTo.Selmenex.Extensions;
using TelreTo.Expressions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Encodings.Web;

namespace TelreTo.Selmenex.Components
{
    public abstract class ComponentBase : IComponent
    {
        private readonly string _componentName;

        private string _generatedId;

        /// <summary>
        /// An explicit "id" HTML attribute wins. With no Name, a Guid is generated on the first
        /// read and kept, so repeated reads give the same id.
        /// </summary>
        public string Id
        {
            get
            {
                if (HtmlAttributes.ContainsKey("id"))
                {
                    return (string)HtmlAttributes["id"];
                }

                // Name and the generated Guid both pass through SanitizeId, but an explicit id
                // attribute is returned unsanitized. With '_' as the replacement, a Name of
                // 'Person.Address[0]' becomes 'Person_Address_0_'.
                return string.IsNullOrWhiteSpace(Name) ? SanitizeId(_generatedId ?? (_generatedId = Guid.NewGuid().ToString())) : SanitizeId(Name);
            }
        }

        public string IdPrefix
        {
            get
            {
                return "#";
            }
        }

        public string Selector
        {
            get
            {
                // IdPrefix is always '#', so Selector is a CSS id selector such as
                // '#Person_Address_0_'.
                return IdPrefix + Id;
            }
        }

        public string ComponentName
        {
            get
            {
                return _componentName;
            }
        }

        public string ComponentSelector
        {
            get
            {
                return Globals.PrefixJs + _componentName;
            }
        }

        public string Name { get; set; }

        #region INTERFACE

        public IComponentHtmlGenerator HtmlGenerator { get; set; }

        public IJavaScriptHelper ScriptInitializer { get; set; }

        public IJsonSerializer JsonSerializer { get; set; }

        public IUrlGeneratorHelper UrlGenerator { get; set; }

        public IHtmlHelper HtmlHelper { get; set; }

        public IModelMetadataProvider ModelMetadataProvider { get; set; }

        public HtmlEncoder HtmlEncoder { get; set; } = HtmlEncoder.Default;

        public IDictionary<string, object> HtmlAttributes { get; set; }

        public IDictionary<string, object> Events { get; set; }

        public IDataProtectorProvider Protector { get; set; }

        #endregion

        #region MVC

        public ValidationHtmlAttributeProvider ValidationHtmlAttributeProvider { get; set; }

        public ViewContext ViewContext { get; set; }

        public Func<ModelExplorer> ModelExplorerFactory { get; set; }

        #endregion

        public abstract void WriteInitializationScript(TextWriter writer);

        #region UTIL
        /// <summary>
        /// The cast requires the resolved IHtmlHelper to also implement IViewContextAware.
        /// Contextualizing it with this ViewContext makes members such as IdAttributeDotReplacement
        /// usable.
        /// </summary>
        private void Initialize()
        {
            HtmlGenerator = this.GetService<IComponentHtmlGenerator>();
            HtmlHelper = this.GetService<IHtmlHelper>();
            ModelMetadataProvider = this.GetService<IModelMetadataProvider>();
            ScriptInitializer = this.GetService<IJavaScriptHelper>();
            UrlGenerator = this.GetService<IUrlGeneratorHelper>();
            JsonSerializer = this.GetService<IJsonSerializer>();
            Protector = this.GetService<IDataProtectorProvider>();
            ValidationHtmlAttributeProvider = this.GetService<ValidationHtmlAttributeProvider>();
            ((IViewContextAware)HtmlHelper).Contextualize(ViewContext);
        }

        /// <summary>
        /// Keeps the span from the first to the last '#' untouched and sanitizes the text on either
        /// side. With zero or one '#', the whole string is sanitized, including that single '#'.
        /// With '_' as the replacement, 'a.b#x.y#c[d]' gives 'a_b' + '#x.y#' + 'c_d_'.
        /// </summary>
        private string SanitizeId(string id)
        {
            if (string.IsNullOrWhiteSpace(id))
                return string.Empty;

            var newId = new StringBuilder(id.Length);
            var prefixIndex = id.IndexOf("#");
            var lastPrefixIndex = id.LastIndexOf("#");

            // This is true only when at least two '#' characters exist; with none, both indexes
            // are -1.
            if (lastPrefixIndex > prefixIndex)
            {
                ReplaceInvalidCharacters(id.Substring(0, prefixIndex), newId);

                newId.Append(id.Substring(prefixIndex, lastPrefixIndex - prefixIndex + 1));

                ReplaceInvalidCharacters(id.Substring(lastPrefixIndex + 1), newId);
            }
            else
            {
                ReplaceInvalidCharacters(id, newId);
            }

            return newId.ToString();
        }

        /// <summary>
        /// Each rejected character becomes the HtmlHelper's IdAttributeDotReplacement, so the
        /// output length matches the input only for a one-character replacement.
        /// </summary>
        private void ReplaceInvalidCharacters(string part, StringBuilder builder)
        {
            for (var index = 0; index < part.Length; index++)
            {
                var ch = part[index];

                if (IsValidCharacter(ch))
                {
                    builder.Append(ch);
                }
                else
                {
                    builder.Append(HtmlHelper.IdAttributeDotReplacement);
                }
            }
        }

        /// <summary>
        /// Only these six characters are rejected; spaces and other punctuation pass through.
        /// </summary>
        private bool IsValidCharacter(char c)
        {
            return !(c == '?' ||
                     c == '!' ||
                     c == '#' ||
                     c == '.' ||
                     c == '[' ||
                     c == ']');
        }

        protected TService GetService<TService>()
        {
            return ViewContext.GetService<TService>();
        }

        /// <summary>
        /// SettingsCallback runs first, so overrides can adjust state before any markup is written.
        /// </summary>
        protected virtual void RenderHtml(TextWriter writer)
        {
            SettingsCallback();
            WriteHtml(writer);
        }

        protected virtual void WriteHtml(TextWriter writer)
        {
            writer.Write("<script>");
            WriteInitializationScript(writer);
            writer.Write("</script>");
        }

        /// <summary>
        /// Returns without changes when there is no ModelExplorerFactory or it yields null.
        /// Otherwise the provider adds validation attributes for the member named by Name, and the
        /// result is merged back through the Merge extension.
        /// </summary>
        protected virtual void AddValidationAttributes()
        {
            if (ModelExplorerFactory == null)
                return;

            var modelExplorer = ModelExplorerFactory();

            if (modelExplorer == null)
                return;

            // The provider works on strings, so every attribute value must be non-null here or
            // ToString throws.
            var validationAttributes = HtmlAttributes.ToDictionary(k => k.Key, v => v.Value.ToString());
            ValidationHtmlAttributeProvider.AddAndTrackValidationAttributes(
                ViewContext,
                modelExplorer,
                Name,
                validationAttributes);

            HtmlAttributes.Merge(validationAttributes, true);
        }

        /// <summary>
        /// HtmlAttributes starts as a RouteValueDictionary, whose keys compare case-insensitively,
        /// so 'ID' also counts as the explicit id in Id.
        /// </summary>
        public ComponentBase(string componentName, ViewContext viewContext)
        {
            _componentName = componentName;
            Events = new Dictionary<string, object>();
            HtmlAttributes = new Microsoft.AspNetCore.Routing.RouteValueDictionary();
            ViewContext = viewContext;
            Initialize();
        }

        /// <summary>
        /// Copies Events and adds Selector under the camel-cased key. If Events already holds that
        /// key, the initializer's Add throws ArgumentException.
        /// </summary>
        protected virtual Dictionary<string, object> SerializeSettings()
        {
            var settings = new Dictionary<string, object>(Events)
            {
                { "Selector".ToCamelCase(), Selector }
            };
            return settings;
        }

        public string GetFullHtmlFieldName(string name)
        {
            return ViewContext.ViewData.TemplateInfo.GetFullHtmlFieldName(name);
        }

        public void Render()
        {
            RenderHtml(ViewContext.Writer);
        }

        /// <summary>
        /// Renders into a private StringWriter, leaving the view's writer untouched.
        /// </summary>
        public string ToHtmlString()
        {
            using (var sw = new System.IO.StringWriter())
            {
                RenderHtml(sw);
                return sw.ToString();
            }
        }

        public virtual void SettingsCallback()
        {
        }
        #endregion
    }
}
