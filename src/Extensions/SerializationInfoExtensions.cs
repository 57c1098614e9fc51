/*
 * Reads a named value from SerializationInfo. If the first lookup throws, it retries with the
 * camel-cased name, so data stored as "UserName" or "userName" both load. A failure on the second
 * lookup propagates to the caller.
 */
using System;
using System.Runtime.Serialization;

namespace TelreTo.Selmenex.Extensions
{
    public static class SerializationInfoExtensions
    {
        /// <summary>
        /// The string.Empty start value is always overwritten, because both paths assign the result
        /// of GetString.
        /// </summary>
        public static string GetStringInvariant(this SerializationInfo info, string name)
        {
            string result = string.Empty;
            try
            {
                result = info.GetString(name);
            }
            catch (Exception)
            {
                result = info.GetString(name.ToCamelCase());
            }
            
            return result;
        }

        public static object GetValueInvariant(this SerializationInfo info, string name, Type type)
        {
            object result = null;
            try
            {
                result = info.GetValue(name, type);
            }
            catch (Exception)
            {
                result = info.GetValue(name.ToCamelCase(), type);
            }

            return result;
        }

        /// <summary>
        /// When neither name exists this throws rather than returning false.
        /// </summary>
        public static bool TryGetBoolean(this SerializationInfo info, string name)
        {
            bool result;
            try
            {
                result = info.GetBoolean(name);
            }
            catch (Exception)
            {
                result = info.GetBoolean(name.ToCamelCase());
            }

            return result;
        }
    }
}
