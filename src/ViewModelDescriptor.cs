using Microsoft.AspNetCore.Html;
using TelreTo.Expressions;
using System.Collections.Generic;

namespace TelreTo.Selmenex
{
    /// <summary>
    /// What a client view model starts from: the page configuration, the property definitions and
    /// any extra entries such as the model itself, as camel-case JSON.
    /// </summary>
    public class ViewModelDescriptor
    {
        private readonly ViewConfiguration _configuration;
        private readonly List<PropertyDefinition> _properties;
        private readonly IJsonSerializer _jsonSerializer;

        public ViewModelDescriptor(ViewConfiguration configuration, List<PropertyDefinition> properties, IJsonSerializer jsonSerializer)
        {
            _configuration = configuration;
            _properties = properties;
            _jsonSerializer = jsonSerializer;
        }

        public HtmlString ToJson(IDictionary<string, object> extras)
        {
            var value = new Dictionary<string, object>
            {
                ["configuration"] = _configuration,
                ["properties"] = _properties
            };
            foreach (var extra in extras ?? new Dictionary<string, object>())
            {
                value[extra.Key] = extra.Value;
            }

            return new HtmlString(_jsonSerializer.SerializeCamelCase(value));
        }
    }
}
