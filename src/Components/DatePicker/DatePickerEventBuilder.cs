/*
 * Registers jQuery UI datepicker callbacks by passing each handler string to the base Handler
 * under the option names onSelect and onClose, returning itself for chaining.
 */
using System.Collections.Generic;

namespace TelreTo.Selmenex.Components.DatePicker
{
    public class DatePickerEventBuilder : EventBuilder
    {
        public DatePickerEventBuilder(IDictionary<string, object> events)
            : base(events)
        {
        }

        public DatePickerEventBuilder OnSelect(string handler)
        {
            Handler("onSelect", handler);
            return this;
        }

        public DatePickerEventBuilder OnClose(string handler)
        {
            Handler("onClose", handler);
            return this;
        }
    }
}
