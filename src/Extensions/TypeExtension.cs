/*
 * Reads DataAnnotations attributes off a property and returns their values. When the attribute is
 * absent, it returns a default: an empty string for messages and patterns, zero for lengths and
 * range bounds, false for IsRequired, and the property name for display text. Each method repeats
 * its own reflection lookup, with no caching.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace TelreTo.Selmenex.Extensions
{
    public static class TypeExtension
    {
        public static string HasRequiredMessage(this PropertyInfo propInfo)
        {
            // GetCustomAttribute throws AmbiguousMatchException if more than one matching
            // attribute is applied. A Required attribute without a custom ErrorMessage yields
            // null, not an empty string.
            var requiredAttribute = propInfo.GetCustomAttribute(typeof (RequiredAttribute)) as RequiredAttribute;
            if (requiredAttribute == null)
                return string.Empty;
            return requiredAttribute.ErrorMessage;
        }

        public static bool IsRequired(this PropertyInfo propInfo)
        {
            var requiredAttribute = propInfo.GetCustomAttribute(typeof (RequiredAttribute)) as RequiredAttribute;

            if (requiredAttribute == null)
                return false;
            return true;
        }

        public static string GetDisplayValue(this PropertyInfo propInfo)
        {

            // Only attributes declared on the property itself count, since inherit is false.
            // [Display(Name = "First name")] on FirstName gives 'First name'; with no Display
            // attribute the result is 'FirstName'.
            var display = propInfo.GetCustomAttributes(typeof(DisplayAttribute), false) as DisplayAttribute[];
            if (display == null)
                return propInfo.Name;

            if (display.Length == 0)
                return propInfo.Name;

            return display[0].Name;
        }

        /// <summary>
        /// A result of 0 means no MaxLength attribute was found.
        /// </summary>
        public static int HasMaximumInputLength(this PropertyInfo propInfo)
        {
            var maxLength = propInfo.GetCustomAttribute(typeof (MaxLengthAttribute)) as MaxLengthAttribute;
            if (maxLength == null)
                return 0;

            return maxLength.Length;
        }
        public static string HasRegexPattern(this PropertyInfo propInfo)
        {
            var pattern = propInfo.GetCustomAttribute(typeof (RegularExpressionAttribute)) as RegularExpressionAttribute;
            if (pattern == null)
                return string.Empty;

            return pattern.Pattern;
        }

        public static string HasRegexPatternErrorMessage(this PropertyInfo propInfo)
        {
            var regex = propInfo.GetCustomAttribute(typeof (RegularExpressionAttribute)) as RegularExpressionAttribute;
            if (regex == null)
                return string.Empty;

            return regex.ErrorMessage;
        }


        public static int HasMinimumInputLength(this PropertyInfo propInfo)
        {
            var minLength = propInfo.GetCustomAttribute(typeof (MinLengthAttribute)) as MinLengthAttribute;
            if (minLength == null)
                return 0;

            return minLength.Length;
        }

        public static Double HasMaxRangeValue(this PropertyInfo propInfo)
        {
            var range = propInfo.GetCustomAttribute(typeof (RangeAttribute)) as RangeAttribute;
            if (range == null)
                return 0d;

            return Convert.ToDouble(range.Maximum);
        }

        public static Double HasMinRangeValue(this PropertyInfo propInfo)
        {
            var range = propInfo.GetCustomAttribute(typeof (RangeAttribute)) as RangeAttribute;
            if (range == null)
                return 0d;

            return Convert.ToDouble(range.Minimum);
        }

        public static string HasRangeMessage(this PropertyInfo propInfo)
        {
            var range = propInfo.GetCustomAttribute(typeof (RangeAttribute)) as RangeAttribute;
            if (range == null)
                return string.Empty;

            return range.ErrorMessage;
        }
    }
}
