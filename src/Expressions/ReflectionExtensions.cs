using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using TelreTo.Contracts;

namespace TelreTo.Expressions
{
    /// <summary>
    /// Type questions that decide how a property is described to the client.
    /// </summary>
    public static class ReflectionExtensions
    {
        public static Type GetNonNullableType(this Type type)
        {
            return Nullable.GetUnderlyingType(type) ?? type;
        }

        public static bool IsPrimitiveArrayType(this Type type)
        {
            return type.IsArray && IsPrimitiveLike(type.GetElementType());
        }

        /// <summary>
        /// A generic sequence of primitives such as List&lt;int&gt;; a string is not one.
        /// </summary>
        public static bool IsPrimitiveIEnumerableType(this Type type)
        {
            return type != typeof(string)
                && type.IsGenericType
                && typeof(IEnumerable).IsAssignableFrom(type)
                && type.GetGenericArguments().Length == 1
                && IsPrimitiveLike(type.GetGenericArguments()[0]);
        }

        /// <summary>
        /// False for string, so string properties are treated as values.
        /// </summary>
        public static bool IsReferenceType(this Type type)
        {
            return !type.IsValueType && type != typeof(string);
        }

        public static bool IsEnumType(this Type type)
        {
            return type.GetNonNullableType().IsEnum;
        }

        public static bool EnableFilter(this PropertyInfo propertyInfo)
        {
            return propertyInfo.GetCustomAttribute<PropertyDescriptorAttribute>()?.EnableFilter ?? true;
        }

        private static bool IsPrimitiveLike(Type type)
        {
            type = type.GetNonNullableType();
            return type.IsPrimitive || type.IsEnum || new[] { typeof(string), typeof(decimal), typeof(DateTime), typeof(Guid) }.Contains(type);
        }
    }
}
