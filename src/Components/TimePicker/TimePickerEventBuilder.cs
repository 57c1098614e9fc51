/*
 * Maps the time picker's select and close events to client handler function names through the
 * shared event dictionary.
 */
using System.Collections.Generic;

namespace TelreTo.Selmenex.Components.TimePicker
{
    public class TimePickerEventBuilder : EventBuilder
    {
        public TimePickerEventBuilder(IDictionary<string, object> events)
            : base(events)
        {

        }

        public TimePickerEventBuilder OnSelect(string handler)
        {
            Handler("onSelect", handler);
            return this;
        }

        public TimePickerEventBuilder OnClose(string handler)
        {
            Handler("onClose", handler);
            return this;
        }
    }
}
