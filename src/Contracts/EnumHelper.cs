using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;

namespace TelreTo.Contracts
{
    /// <summary>
    /// Turns enum members into lists of value and text, the text being the Display name or, without
    /// one, the member name.
    /// </summary>
    public static class EnumHelper
    {
        public static string GetDisplayName(this Enum value)
        {
            var member = value.GetType().GetField(value.ToString());
            return member?.GetCustomAttribute<DisplayAttribute>()?.GetName() ?? value.ToString();
        }

        public static IList<KeyTextPair> GetSelectList(Type enumType)
        {
            enumType = Nullable.GetUnderlyingType(enumType) ?? enumType;
            return Enum.GetValues(enumType)
                       .Cast<Enum>()
                       .Select(x => new KeyTextPair { Key = Convert.ToInt64(x), Text = x.GetDisplayName() })
                       .ToList();
        }

        /// <summary>
        /// Ids are the members' names when useNameAsId is true, else their numbers.
        /// </summary>
        public static List<IdTextPair> GetAsList<TEnum>(bool useNameAsId, params TEnum[] excludes) where TEnum : struct, IConvertible
        {
            return Enum.GetValues(typeof(TEnum))
                       .Cast<TEnum>()
                       .Where(x => !excludes.Contains(x))
                       .Select(x => new IdTextPair
                       {
                           Id = useNameAsId ? (object)x.ToString() : Convert.ToInt64(x),
                           Text = ((Enum)(object)x).GetDisplayName()
                       })
                       .ToList();
        }
    }
}
