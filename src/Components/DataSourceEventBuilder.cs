/*
 * Gives data-source configuration an event builder that hands its events dictionary straight to
 * the EventBuilder base.
 */
using System.Collections.Generic;

namespace TelreTo.Selmenex.Components
{
    public class DataSourceEventBuilder : EventBuilder
    {
        public DataSourceEventBuilder(IDictionary<string, object> events)
            : base(events)
        {
        }
    }
}
