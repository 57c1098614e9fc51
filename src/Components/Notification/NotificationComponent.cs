/*
 * Sets up a notification component. The builder passes the component's Events dictionary to a
 * NotificationEventBuilder, so configured handlers are stored on the component. The component
 * keeps ComponentBase's markup output and overrides only the initialization script, which it
 * writes from the serialized settings.
 */
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using System;
using System.Collections.Generic;
using System.IO;

namespace TelreTo.Selmenex.Components.Notification
{
    public class NotificationBuilder : ComponentBuilderBase<NotificationComponent, NotificationBuilder>
    {
        public NotificationBuilder Events(Action<NotificationEventBuilder> configurator)
        {
            configurator.Invoke(new NotificationEventBuilder(Component.Events));
            return this;
        }

        public NotificationBuilder(NotificationComponent component)
            : base(component) { }
    }

    public class NotificationComponent : ComponentBase
    {
        public string ClientTemplate { get; set; }
        public NotificationComponent(ViewContext viewContext)
            : base("Notification", viewContext) { }

        public override void WriteInitializationScript(TextWriter writer)
        {
            var settings = SerializeSettings();
            writer.Write(ScriptInitializer.Initialize(Selector, ComponentSelector, settings));
        }
    }

    public class NotificationEventBuilder : EventBuilder
    {
        public NotificationEventBuilder(IDictionary<string, object> events)
            : base(events)
        {
        }
    }
}
