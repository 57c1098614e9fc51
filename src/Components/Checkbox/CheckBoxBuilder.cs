/*
 * Fluent builders that copy checkbox options onto the wrapped component and return themselves for
 * chaining. The generic builder adds a Value overload typed to the model. The binding builder
 * re-declares that overload with new, so the chain keeps the binding builder's type after Value is
 * called. No setter validates its input, so null passes straight through.
 */
using TelreTo.Selmenex.Enums;

namespace TelreTo.Selmenex.Components.Checkbox
{
    public class CheckBoxBuilder : ComponentBuilderBase<CheckBoxComponent, CheckBoxBuilder>
    {
        public CheckBoxBuilder(CheckBoxComponent component)
            : base(component)
        {
        }

        public CheckBoxBuilder Value(object value)
        {
            Component.Value = value;
            return this;
        }

        public CheckBoxBuilder IsChecked(bool value)
        {
            Component.IsChecked = value;
            return this;
        }

        /// <summary>
        /// Calling this with no argument turns the generated Knockout checked binding on; passing
        /// false stops that binding from being added.
        /// </summary>
        public CheckBoxBuilder KoBinding(bool value = true)
        {
            Component.AddKoBinding = value;
            return this;
        }

        /// <summary>
        /// The expression is written verbatim after checkedValue: in the binding, so it must be a
        /// valid Knockout expression.
        /// </summary>
        public CheckBoxBuilder CheckedValueBinding(string value)
        {
            Component.CheckedValueBinding = value;
            return this;
        }

        public CheckBoxBuilder SetLabel(string value)
        {
            Component.Label = value;
            return this;
        }

        public CheckBoxBuilder Direction(CheckableDirection direction)
        {
            Component.Direction = direction;
            return this;
        }
    }

    public class CheckBoxBuilder<TModel> : CheckBoxBuilder
    {
        public CheckBoxBuilder(CheckBoxComponent<TModel> component)
            : base(component)
        {
        }

        public CheckBoxBuilder<TModel> Value(TModel value)
        {
            Component.Value = value;
            return this;
        }
    }

    public class CheckBoxBindingBuilder<TModel> : CheckBoxBuilder<TModel>
    {
        public CheckBoxBindingBuilder(CheckBoxComponent<TModel> component)
            : base(component)
        {
        }

        public new CheckBoxBindingBuilder<TModel> Value(TModel value)
        {
            Component.Value = value;
            return this;
        }
    }
}
