/*
 * A base for objects that turn themselves into a string-keyed dictionary. ToJson creates an empty
 * dictionary and lets the subclass fill it through Serialize.
 */
using TelreTo.Selmenex.Extensions;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using System.Collections.Generic;

namespace TelreTo.Selmenex
{
    public abstract class JsonObject
    {
        /// <summary>
        /// Uses camel-case property names and writes enums as their names. Each instance builds its
        /// own settings, which subclasses can use.
        /// </summary>
        protected readonly JsonSerializerSettings SerializerSettings;

        public JsonObject()
        {
            SerializerSettings = new JsonSerializerSettings
            {
                ContractResolver = new CamelCasePropertyNamesContractResolver(),
                Converters = new List<JsonConverter>
                {
                    new StringEnumConverter()
                }
            };
        }

        protected abstract void Serialize(IDictionary<string, object> value);

        public IDictionary<string, object> ToJson()
        {
            var result = new Dictionary<string, object>();
            Serialize(result);
            return result;
        }
    }
}
