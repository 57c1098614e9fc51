/*
 * Fluent builders that set autocomplete options, each method writing one field on the wrapped
 * component and returning the builder for chaining. Data-source and event settings go through
 * nested builders. Those builders are handed the component's own DataSource and Events objects, so
 * a configurator writes straight into the component. The generic subclass keeps a typed reference
 * to the same component, which lets its data-source builder also reach the model property's
 * PropertyDescriptorAttribute. The binding builder adds nothing beyond that type.
 */
using TelreTo.Expressions;
using System;

namespace TelreTo.Selmenex.Components.AutoComplete
{
    public class AutoCompleteBuilder : ComponentBuilderBase<AutoCompleteComponent, AutoCompleteBuilder>
    {
        public AutoCompleteBuilder(AutoCompleteComponent component) : base(component)
        {
        }

        public AutoCompleteBuilder DataSource(Action<AutoCompleteDataSourceBuilder> configurator)
        {
            configurator(new AutoCompleteDataSourceBuilder(Component.DataSource, Component.ViewContext, Component.UrlGenerator));
            return this;
        }

        public AutoCompleteBuilder ResultTemplateHandler(string handler)
        {
            Component.ResultTemplate = handler;
            return this;
        }

        public AutoCompleteBuilder SelectionTemplateHandler(string handler)
        {
            Component.TemplateSelection = handler;
            return this;
        }

        public AutoCompleteBuilder Placeholder(string value)
        {
            Component.Placeholder = value;
            return this;
        }

        /// <summary>
        /// Defaults to true, so Multiple() with no argument switches on multi-select; the flag also
        /// decides whether the rendered select gets an empty first option.
        /// </summary>
        public AutoCompleteBuilder Multiple(bool value = true)
        {
            Component.Multiple = value;
            return this;
        }

        public AutoCompleteBuilder Enable(bool value = true)
        {
            Component.Enable = value;
            return this;
        }

        public AutoCompleteBuilder InitialValues(object values)
        {
            Component.InitialValues = values;
            return this;
        }

        public AutoCompleteBuilder AllowClear(bool value)
        {
            Component.AllowClear = value;
            return this;
        }

        /// <summary>
        /// Lengths of zero or below become 1: 0 or -3 give MinLength 1, and 4 stays 4.
        /// DisableMinLength still forces 0 when settings are serialized.
        /// </summary>
        public AutoCompleteBuilder MinCharLengthToSearch(int length)
        {
            if (length <= 0)
                length = 1;
            Component.MinLength = length;
            return this;
        }

        public AutoCompleteBuilder DisableMinLength()
        {
            Component.DisableMinLength = true;
            return this;
        }

        public AutoCompleteBuilder EnableTags()
        {
            Component.EnableTags = true;
            return this;
        }

        public AutoCompleteBuilder CascadeFrom(string value)
        {
            Component.CascadeFrom = value;
            return this;
        }

        public AutoCompleteBuilder AllowCache(bool value)
        {
            Component.AllowCache = value;
            return this;
        }

        public AutoCompleteBuilder Events(Action<AutoCompleteEventBuilder> configurator)
        {
            configurator(new AutoCompleteEventBuilder(Component.Events));
            return this;
        }
    }

    public class AutoCompleteBuilder<TModel> : AutoCompleteBuilder
    {
        /// <summary>
        /// Holds the same object passed to the base constructor, typed as the generic component so
        /// that PropertyDescriptorAttribute is reachable.
        /// </summary>
        public AutoCompleteComponent<TModel> Component { get; }

        public AutoCompleteBuilder(AutoCompleteComponent<TModel> component) : base(component)
        {
            Component = component;
        }

        /// <summary>
        /// Overload taking a generic data-source builder, which also receives the property's
        /// descriptor attribute (null when the property has none) for ReadDataSourceUrl.
        /// </summary>
        public AutoCompleteBuilder<TModel> DataSource(Action<AutoCompleteDataSourceBuilder<TModel>> configurator)
        {
            configurator(new AutoCompleteDataSourceBuilder<TModel>(Component.DataSource, Component.ViewContext, Component.UrlGenerator, Component.PropertyDescriptorAttribute));
            return this;
        }
    }

    public class AutoCompleteBindingBuilder<TModel> : AutoCompleteBuilder<TModel>
    {
        public AutoCompleteBindingBuilder(AutoCompleteComponent<TModel> component) : base(component)
        {
        }
    }
}
