/*
 * Records client-side event handlers into an event dictionary shared with the component, either by
 * handler function name or as a template delegate. Because entries are added with Add, registering
 * one event name twice fails instead of replacing it.
 */
using TelreTo.Expressions;
using System;
using System.Collections.Generic;

namespace TelreTo.Selmenex.Components
{
    public class EventBuilder
    {
        protected IDictionary<string, object> Events { get; private set; }

        public EventBuilder(IDictionary<string, object> events)
        {
            Events = events;
        }

        protected void Handler(string name, string handler)
        {
            Events.Add(name, new ClientHandlerDescriptor() { HandlerName = handler });
        }

        protected void Handler(string name, Func<object, object> handler)
        {
            Events.Add(name, new ClientHandlerDescriptor() { TemplateDelegate = handler });
        }
    }
}
