/*
 * Wraps Newtonsoft's JsonConvert: Serialize uses the default settings, while SerializeCamelCase
 * uses one shared settings object.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace TelreTo.Expressions
{
    public class DefaultJsonSerializer : IJsonSerializer
    {
        /// <summary>
        /// Built once and shared by every call; this resolver camel-cases dictionary keys as well
        /// as property names.
        /// </summary>
        private static readonly JsonSerializerSettings CamelCaseSettings = new JsonSerializerSettings
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver()
        };

        public string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public string SerializeCamelCase(object value)
        {
            return JsonConvert.SerializeObject(value, CamelCaseSettings);
        }
    }
}
