/*
 * Turns settings dictionaries into script object literals, and into a jQuery ready call that
 * starts a named widget. Keys are JSON-quoted with the plain serializer, while values go through
 * SerializeValue: descriptor text and handler names go in raw as code, nested dictionaries recurse
 * through Serialize, and every other value is camel-case JSON.
 */
using Microsoft.AspNetCore.Html;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;

namespace TelreTo.Expressions
{
    public class DefaultJavaScriptHelper : IJavaScriptHelper
    {
        private readonly IJsonSerializer _jsonSerializer;

        public DefaultJavaScriptHelper(IJsonSerializer jsonSerializer)
        {
            _jsonSerializer = jsonSerializer;
        }

        public string Serialize(IDictionary<string, object> settings)
        {
            // Keys are not camel-cased, so "maxSize" stays as written. For example, {"enabled":
            // true, "onSelect": handler named onPick} becomes {"enabled":true,"onSelect":onPick},
            // in the dictionary's own enumeration order.
            var members = settings.Select(x => _jsonSerializer.Serialize(x.Key) + ":" + SerializeValue(x.Value));
            return "{" + string.Join(",", members) + "}";
        }

        public string Initialize(string selector, string componentSelector, IDictionary<string, object> settings)
        {
            return "jQuery(function(){ jQuery('" + selector + "')." + componentSelector + "(" + Serialize(settings) + "); });";
        }

        private string SerializeValue(object value)
        {
            switch (value)
            {
                case SerializerDescriptor descriptor:
                    return descriptor.Value;
                // The template case is tested before the name case, so a handler that has both
                // writes its template; the delegate is called with null.
                case ClientHandlerDescriptor handler when handler.TemplateDelegate != null:
                    return Render(handler.TemplateDelegate(null));
                case ClientHandlerDescriptor handler:
                    return handler.HandlerName;
                case IDictionary<string, object> dictionary:
                    return Serialize(dictionary);
                default:
                    return _jsonSerializer.SerializeCamelCase(value);
            }
        }

        private static string Render(object template)
        {
            // HTML content is written out with the default HTML encoder; any other output uses
            // ToString, and a null result gives null.
            if (template is IHtmlContent content)
            {
                using (var writer = new StringWriter())
                {
                    content.WriteTo(writer, HtmlEncoder.Default);
                    return writer.ToString();
                }
            }

            return template?.ToString();
        }
    }
}
