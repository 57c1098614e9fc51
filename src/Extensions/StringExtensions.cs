/*
 * Internal string helpers used by these extensions: an empty-or-null test, rough HTML checks,
 * camel and sentence casing, a UTF-8 Base64 round trip and current-culture formatting.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;

namespace TelreTo.Selmenex.Extensions
{
    internal static class StringExtensions
    {
        internal static bool HasValue(this string value)
        {
            return !string.IsNullOrEmpty(value);
        }

        internal static bool IsHtmlString(this string value)
        {
            // Only the first character is checked, and a null value throws.
            return value.StartsWith("<");
        }

        internal static bool HtmlContains(this string value)
        {
            // The pattern needs an opening tag and a closing tag with the same name. For example,
            // "<b>x</b>" matches but a lone "<br>" does not, and the content between the tags
            // cannot span a newline.
            var regex = new Regex("<\\s*([^ >]+)[^>]*>.*?<\\s*/\\s*\\1\\s*>");
            return regex.IsMatch(value);
        }

        internal static string ToCamelCase(this string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return string.Empty;
            }

            // Two-character values are fully lower-cased, so "ID" becomes "id". Longer values
            // lower only the first letter, so "IDs" becomes "iDs".
            if (value.Length == 2)
            {
                return value.ToLowerInvariant();
            }

            return value[0].ToString().ToLowerInvariant() + value.Substring(1);
        }

        internal static string ToBase64(this string value)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(value));
        }

        internal static string FromBase64(this string value)
        {
            var bytes = Convert.FromBase64String(value);
            return Encoding.UTF8.GetString(bytes);
        }

        internal static string FormatWith(this string instance, params object[] args)
        {
            return string.Format(CultureInfo.CurrentCulture, instance, args);
        }

        internal static string ToSentenceCase(this string str)
        {
            // Only lowercase-then-uppercase pairs are split, so "FirstName" becomes "First name"
            // while "HTMLParser" stays unchanged.
            return Regex.Replace(str, "[a-z][A-Z]", m => m.Value[0] + " " + char.ToLower(m.Value[1]));
        }
    }
}
