/*
 * Hands an event dictionary to the shared EventBuilder base and adds no event methods of its own.
 */
using System.Collections.Generic;

namespace TelreTo.Selmenex.Components.DateTimePicker
{
    public class DateTimePickerEventBuilder : EventBuilder
    {
        public DateTimePickerEventBuilder(IDictionary<string, object> events)
            : base(events)
        {
        }
    }
}
