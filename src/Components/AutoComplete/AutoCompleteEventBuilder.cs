using System;
using System.Collections.Generic;

namespace TelreTo.Selmenex.Components.AutoComplete
{
    /// <summary>
    /// Each method records a client handler under a fixed event name. The string overloads name a
    /// client function, and the delegate overloads pass a function through.
    /// </summary>
    public class AutoCompleteEventBuilder : EventBuilder
    {
        public AutoCompleteEventBuilder(IDictionary<string, object> events) : base(events)
        {
        }

        public AutoCompleteEventBuilder Selected(string handler)
        {
            Handler("select", handler);
            return this;
        }

        /// <summary>
        /// Both overloads write under the same key, so the last call decides which handler is used.
        /// </summary>
        public AutoCompleteEventBuilder ProcessResults(string handler)
        {
            Handler("processResults", handler);
            return this;
        }

        public AutoCompleteEventBuilder ProcessResults(Func<object, object> handler)
        {
            Handler("processResults", handler);
            return this;
        }

        public AutoCompleteEventBuilder Change(string handler)
        {
            Handler("change", handler);
            return this;
        }

        public AutoCompleteEventBuilder Change(Func<object, object> handler)
        {
            Handler("change", handler);
            return this;
        }

        public AutoCompleteEventBuilder Open(string handler)
        {
            Handler("open", handler);
            return this;
        }

        public AutoCompleteEventBuilder Open(Func<object, object> handler)
        {
            Handler("open", handler);
            return this;
        }

        /// <summary>
        /// This event fires when one of the options is deselected.
        /// data: Event handler arguments.
        /// </summary>
        /// <param name="handler">fires when one of the options is deselected</param>
        public AutoCompleteEventBuilder UnSelect(string handler)
        {
            Handler("unselect", handler);
            return this;
        }

        /// <summary>
        ///  This event fires when one of the options is deselected.
        ///  data: Event handler arguments.
        /// </summary>
        /// <param name="handler">fires when one of the options is deselected</param>
        public AutoCompleteEventBuilder UnSelect(Func<object, object> handler)
        {
            Handler("unselect", handler);
            return this;
        }
    }
}
