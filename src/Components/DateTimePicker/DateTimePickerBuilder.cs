/*
 * Fluent configuration for a date-time picker component. Each method writes one setting onto the
 * wrapped component and returns the same builder, so calls can be chained. The generic subclass
 * only narrows the constructor to a model-typed component.
 */
using System;
namespace TelreTo.Selmenex.Components.DateTimePicker
{
    public class DateTimePickerBuilder : ComponentBuilderBase<DateTimePickerComponent, DateTimePickerBuilder>
    {
        public DateTimePickerBuilder(DateTimePickerComponent component) : base(component)
        {
        }

        /// <summary>
        /// The event builder gets the component's own Events dictionary, so handlers registered
        /// inside the configurator land directly on the component.
        /// </summary>
        public DateTimePickerBuilder Events(Action<DateTimePickerEventBuilder> configurator)
        {
            configurator.Invoke(new DateTimePickerEventBuilder(Component.Events));

            return this;
        }

        public DateTimePickerBuilder KoBinding(bool value = true)
        {
            Component.AddKoBinding = value;

            return this;
        }

        /// <summary>
        /// Null and empty strings both raise ArgumentNullException.
        /// </summary>
        public DateTimePickerBuilder Icon(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentNullException(nameof(value));
            }

            Component.IconName = value;

            return this;
        }

        public DateTimePickerBuilder FullDateTimeFormat(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentNullException(nameof(value));
            }

            Component.FullDateTimeFormat = value;

            return this;
        }

        /// <summary>
        /// The flag can only be turned on through this builder; no method sets it back to false.
        /// </summary>
        public DateTimePickerBuilder RemoveHtmlIcon()
        {
            Component.RemoveHtmlIcon = true;

            return this;
        }
    }

    public class DateTimePickerBuilder<TModel> : DateTimePickerBuilder
    {
        public DateTimePickerBuilder(DateTimePickerComponent<TModel> component) : base(component)
        {
        }
    }
}
