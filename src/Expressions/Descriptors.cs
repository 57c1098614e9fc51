using System;

namespace TelreTo.Expressions
{
    /// <summary>
    /// A client function, by name or as a template whose output is the function; written into
    /// scripts as code, not as a quoted string.
    /// </summary>
    public class ClientHandlerDescriptor
    {
        public string HandlerName { get; set; }

        public Func<object, object> TemplateDelegate { get; set; }
    }

    /// <summary>
    /// Script text kept under a key; its Value is written as it is, not as a quoted string.
    /// </summary>
    public class SerializerDescriptor
    {
        public string Key { get; set; }

        public string Value { get; set; }
    }
}
