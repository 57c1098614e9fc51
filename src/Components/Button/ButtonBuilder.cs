/*
 * Fluent builders that set button properties on the component they wrap and return themselves so
 * calls can be chained. Each string setter rejects both null and empty input with
 * ArgumentNullException, so an empty label, binding or icon class cannot be set this way.
 * SubmitButtonBuilder adds the update-mode label for submit buttons.
 */
using System;

namespace TelreTo.Selmenex.Components.Button
{
    public class ButtonBuilder : ComponentBuilderBase<ButtonComponent, ButtonBuilder>
    {
        public ButtonBuilder(ButtonComponent component)
            : base(component)
        {
        }

        public ButtonBuilder KoBinding(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentNullException(nameof(value));
            }
            Component.KoBinding = value;
            return this;
        }

        public ButtonBuilder IconClass(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentNullException(nameof(value));
            }
            Component.IconClass = value;
            return this;
        }

        public ButtonBuilder Text(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentNullException(nameof(value));
            }
            Component.Text = value;
            return this;
        }
    }

    public class SubmitButtonBuilder : ButtonBuilder
    {
        public SubmitButtonBuilder(SubmitButton component)
            : base(component)
        {
        }

        /// <summary>
        /// The constructor only accepts a SubmitButton, so the type check normally matches; if
        /// Component were anything else, the value would be dropped and the builder still returned.
        /// </summary>
        public SubmitButtonBuilder UpdateText(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentNullException(nameof(value));
            }
            if (Component is SubmitButton updateTextComponent)
            {
                updateTextComponent.UpdateText = value;
            }
            return this;
        }
    }
}
