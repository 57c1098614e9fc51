/*
 * Fluent builders for a Bootstrap form group. The generic one rejects a null component and sets
 * the CSS classes for the label and for the div around the input.
 */
using System;

namespace TelreTo.Selmenex.Components.Bootstrap
{
    public abstract class BootstrapFormGroupBuilder : ComponentBuilderBase<BootstrapFormGroupComponent, BootstrapFormGroupBuilder>
    {
        public BootstrapFormGroupBuilder(BootstrapFormGroupComponent component) : base(component)
        {
        }
    }

    public class BootstrapFormGroupBuilder<TModel> : BootstrapFormGroupBuilder
    {
        public BootstrapFormGroupBuilder(BootstrapFormGroupComponent<TModel> component) : base(component)
        {
            // Component is assigned again after the base call, and a null component throws
            // ArgumentNullException.
            Component = component ?? throw new ArgumentNullException(nameof(component));
        }

        public BootstrapFormGroupBuilder<TModel> LabelClass(string value)
        {
            Component.LabelClass = value;
            return this;
        }

        public BootstrapFormGroupBuilder<TModel> InputDivClass(string value)
        {
            Component.InputDivClass = value;
            return this;
        }
    }
}
