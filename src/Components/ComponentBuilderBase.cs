/*
 * Fluent builder that wraps one component and is also a Razor HelperResult, so a view can chain
 * configuration calls and then output the builder directly. Each fluent method changes the
 * component and returns the builder as TBuilder, so derived builders keep their own type through
 * the chain. Output goes through WriteTo, which writes ToHtmlString synchronously; the base async
 * action does nothing.
 */
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Razor;
using TelreTo.Expressions;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Threading.Tasks;

namespace TelreTo.Selmenex.Components
{
    public abstract class ComponentBuilderBase<TComponent, TBuilder> : HelperResult
        where TComponent : ComponentBase
        where TBuilder : ComponentBuilderBase<TComponent, TBuilder>
    {
        private TComponent _component;

        protected internal TComponent Component
        {
            get
            {
                return _component;
            }
            set
            {
                _component = value;
            }
        }

        public string Selector
        {
            get
            {
                return Component.Selector;
            }
        }

        public ComponentBuilderBase(TComponent component)
           : base(async writer => await Task.Yield())
        {
            Component = component;
        }

        /// <summary>
        /// This constructor leaves Component unset, so a derived class must assign it before
        /// Selector, Render or WriteTo run.
        /// </summary>
        public ComponentBuilderBase(System.Func<TextWriter, Task> asyncAction)
           : base(asyncAction)
        {
        }

        /// <summary>
        /// Expression and Name both write Component.Name, so the later call wins, and that value
        /// also drives the generated id.
        /// </summary>
        public virtual TBuilder Expression(string modelExpression)
        {
            Component.Name = modelExpression;
            return this as TBuilder;
        }

        public virtual TBuilder Name(string componentName)
        {
            Component.Name = componentName;
            return this as TBuilder;
        }

        /// <summary>
        /// A dictionary is used as is, and any other object has its properties turned into
        /// attributes, with underscores becoming dashes. The result replaces the whole attribute
        /// dictionary; null sets it to null.
        /// </summary>
        public virtual TBuilder HtmlAttributes(object attributes)
        {
            IDictionary<string, object> htmlAttributes = null;
            if (attributes != null)
            {
                htmlAttributes = attributes as IDictionary<string, object>;
                if(htmlAttributes == null)
                {
                    htmlAttributes = Microsoft.AspNetCore.Mvc.ViewFeatures.HtmlHelper.AnonymousObjectToHtmlAttributes(attributes);
                }
            }
            Component.HtmlAttributes = htmlAttributes;
            return this as TBuilder;
        }

        public virtual TBuilder HtmlAttributes(IDictionary<string, object> attributes)
        {
            Component.HtmlAttributes = attributes;
            return this as TBuilder;
        }

        public virtual void Render()
        {
            Component.Render();
        }

        public virtual string ToHtmlString()
        {
            return Component.ToHtmlString();
        }

        public override void WriteTo(TextWriter writer, HtmlEncoder encoder)
        {
            writer.Write(ToHtmlString());
        }
    }
}
