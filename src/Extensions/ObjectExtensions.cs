/*
 * Internal helpers that turn values into key/value form. They can build a URL-encoded query string
 * from a NameValueCollection, a case-insensitive dictionary from an object's public properties, or
 * dictionaries from JsonObject items. TypeParser renders a pair's value as text and formats
 * DateTime values with the invariant culture.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text.Encodings.Web;

namespace TelreTo.Selmenex.Extensions
{
    internal static class ObjectExtensions
    {
        /// <summary>
        /// A null value gives null. A DateTime uses the invariant culture so the text does not
        /// change with the server culture. Any other value uses its ToString.
        /// </summary>
        private static string TypeParser(KeyValuePair<string, object> pair)
        {
            if (pair.Value is null)
            {
                return null;
            }

            if (!(pair.Value is null) && pair.Value is DateTime)
            {
                return ((DateTime)pair.Value).ToString(System.Globalization.CultureInfo.InvariantCulture);
            }

            return pair.Value.ToString();
        }

        /// <summary>
        /// Each value of a key with several values becomes its own pair, with key and value
        /// URL-encoded. For example, key "q" with values "a b" and "c" gives "?q=a+b&amp;q=c", and
        /// an empty collection gives just "?".
        /// </summary>
        public static string ToQueryString(this NameValueCollection values)
        {
            var array = (
                        from key in values.AllKeys
                        from value in values.GetValues(key)
                        select string.Format("{0}={1}", WebUtility.UrlEncode(key), WebUtility.UrlEncode(value)))
                        .ToArray();

            return "?" + string.Join("&", array);
        }

        public static IDictionary<string, object> ToDictionary(this object value)
        {
            var attributes = new Dictionary<string, object>(StringComparer.CurrentCultureIgnoreCase);
            if (!(value is null))
            {
                var type = value.GetType();
                var properties = type.GetProperties();
                foreach (PropertyInfo p in properties)
                {
                    // Underscores become hyphens, so data_id becomes "data-id". Because keys
                    // ignore case, two properties that differ only in case make Add throw.
                    attributes.Add(p.Name.Replace("_", "-"), p.GetValue(value));
                }
            }

            return attributes;
        }

        public static IEnumerable<IDictionary<string, object>> ToJson(this IEnumerable<JsonObject> items)
        {
            return items.Select(x => x.ToJson());
        }
    }
}
