/*
 * Fluent builder for the time picker component. It sets display format, seconds, icon, time
 * limits, knockout binding and event handlers on the component and returns itself for chaining.
 * MinTime and MaxTime quietly ignore empty input, while Icon rejects it.
 */
using System;

namespace TelreTo.Selmenex.Components.TimePicker
{
    public class TimePickerBuilder : ComponentBuilderBase<TimePickerComponent, TimePickerBuilder>
    {
        public TimePickerBuilder(TimePickerComponent component)
            : base(component)
        {
        }

        public TimePickerBuilder Events(Action<TimePickerEventBuilder> configurator)
        {
            configurator(new TimePickerEventBuilder(Component.Events));
            return this;
        }

        /// <summary>
        /// Only sets the flag to true; the component already defaults to true.
        /// </summary>
        public TimePickerBuilder AddKoBinding()
        {
            Component.AddKoBinding = true;
            return this;
        }

        public TimePickerBuilder MinTime(string minTime)
        {
            // A null or empty limit leaves any earlier value in place instead of clearing it.
            if (string.IsNullOrEmpty(minTime))
            {
                return this;
            }

            Component.MinTime = minTime;
            return this;
        }

        public TimePickerBuilder MaxTime(string maxTime)
        {
            if (string.IsNullOrEmpty(maxTime))
            {
                return this;
            }
            Component.MaxTime = maxTime;
            return this;
        }

        public TimePickerBuilder ShowSecond(bool value)
        {
            Component.ShowSecond = value;
            return this;
        }

        public TimePickerBuilder TimeFormat(string value)
        {
            // Passed through unchecked; the default is "HH:mm".
            Component.TimeFormat = value;
            return this;
        }

        public TimePickerBuilder Icon(string value)
        {
            // An empty icon would render an icon tag with no icon class, so it is rejected
            // outright.
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentNullException(nameof(value));
            }
            Component.IconName = value;
            return this;
        }
    }

    public class TimePickerBuilder<TModel>
        : TimePickerBuilder
    {
        public TimePickerBuilder(TimePickerComponent<TModel> component)
            : base(component)
        {
        }
    }
}
