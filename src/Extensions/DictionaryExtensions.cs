using Microsoft.AspNetCore.Routing;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace TelreTo.Selmenex.Extensions
{
    public static class DictionaryExtensions
    {
        /// <summary>
        /// Copies the entries of a dictionary or the properties of an object into the instance;
        /// an existing key keeps its value unless replaceExisting is true.
        /// </summary>
        public static void Merge(this IDictionary<string, object> instance, object values, bool replaceExisting = true)
        {
            foreach (var item in new RouteValueDictionary(values))
            {
                if (replaceExisting || !instance.ContainsKey(item.Key))
                {
                    instance[item.Key] = item.Value;
                }
            }
        }

        /// <summary>
        /// Copies attribute values as strings, as tag attributes hold them.
        /// </summary>
        public static void Merge(this IDictionary<string, string> instance, IDictionary<string, object> values, bool replaceExisting)
        {
            foreach (var item in values)
            {
                if (replaceExisting || !instance.ContainsKey(item.Key))
                {
                    instance[item.Key] = Convert.ToString(item.Value, CultureInfo.InvariantCulture);
                }
            }
        }
    }
}
