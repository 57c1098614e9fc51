/*
 * Chainable registration of grid client events. Each method stores its handler under a fixed event
 * key in the shared events dictionary through the base Handler method. PreInit and Init accept
 * either a string or a Func<object, object>; InitComplete and CreatedRow accept only a string.
 */
using System.Collections.Generic;

namespace TelreTo.Selmenex.Components.Grid
{
    public class GridEventBuilder : EventBuilder
    {
        public GridEventBuilder(IDictionary<string, object> events) : base(events)
        {
        }
        
        public GridEventBuilder PreInit(string handler)
        {
            this.Handler("preInit", handler);
            return this;
        }

        public GridEventBuilder PreInit(System.Func<object, object> handler)
        {
            this.Handler("preInit", handler);
            return this;
        }

        public GridEventBuilder Init(string handler)
        {
            this.Handler("init", handler);
            return this;
        }

        public GridEventBuilder Init(System.Func<object, object> handler)
        {
            this.Handler("init", handler);
            return this;
        }

        public GridEventBuilder InitComplete(string handler)
        {
            this.Handler("initComplete", handler);
            return this;
        }

        public GridEventBuilder CreatedRow(string handler)
        {
            this.Handler("createdRow", handler);
            return this;
        }
    }
}
