/*
 * Fluent builders that copy date picker options onto the wrapped component and return themselves
 * for chaining. The string setters reject null or empty input. RemoveHtmlIcon, ChangeMonth and
 * ChangeYear can only switch their option on. Events hands the component's own event dictionary to
 * a DatePickerEventBuilder, so registered handlers land directly in it. The generic builders only
 * narrow which component type the constructor accepts.
 */
using System;

namespace TelreTo.Selmenex.Components.DatePicker
{
    // https://api.jqueryui.com/datepicker/

    public class DatePickerBuilder : ComponentBuilderBase<DatePickerComponent, DatePickerBuilder>
    {
        public DatePickerBuilder(DatePickerComponent component) : base(component)
        {
        }

        /// <summary>
        /// The configurator runs once, immediately. Handlers it registers are written into
        /// Component.Events, which the event builder receives as the same dictionary object.
        /// </summary>
        public DatePickerBuilder Events(Action<DatePickerEventBuilder> configurator)
        {
            configurator(new DatePickerEventBuilder(Component.Events));
            return this;
        }

        public DatePickerBuilder AddKoBinding(bool value = true)
        {
            Component.AddKoBinding = value;
            return this;
        }

        public DatePickerBuilder MomentDateFormat(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentNullException(nameof(value));
            }
            Component.MomentDateFormat = value;
            return this;
        }

        public DatePickerBuilder RemoveHtmlIcon()
        {
            Component.RemoveHtmlIcon = true;
            return this;
        }

        public DatePickerBuilder ChangeMonth()
        {
            Component.ChangeMonth = true;
            return this;
        }

        public DatePickerBuilder ChangeYear()
        {
            Component.ChangeYear = true;
            return this;
        }

        /// <summary>
        /// The value is used as a Font Awesome icon class after the far prefix, for example
        /// fa-clock.
        /// </summary>
        public DatePickerBuilder Icon(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentNullException(nameof(value));
            }
            Component.IconName = value;
            return this;
        }

        /// <summary>
        /// Min and Max reach the client settings as minDate and maxDate.
        /// </summary>
        public DatePickerBuilder Min(DateTime value)
        {
            Component.Min = value;
            return this;
        }

        public DatePickerBuilder Max(DateTime value)
        {
            Component.Max = value;
            return this;
        }
    }

    public class DatePickerBuilder<TModel> : DatePickerBuilder
    {
        public DatePickerBuilder(DatePickerComponent<TModel> component) : base(component)
        {
        }
    }

    public class DatePickerBindingBuilder<TModel> : DatePickerBuilder<TModel>
    {
        public DatePickerBindingBuilder(DatePickerBindingComponent<TModel> component) : base(component)
        {
        }
    }
}
