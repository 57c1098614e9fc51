/*
 * Defines named responsive display classes as value-like objects compared by class name, ignoring
 * case. A fixed set of shared instances covers the common names, and the constructor accepts any
 * other name. ToString returns the raw class name for rendering.
 */
using System;

namespace TelreTo.Selmenex.Components
{
    public class ResponsiveClassNames
    {
        private readonly string _className;

        /// <summary>
        /// Lazily cached hash; zero means not yet computed, so a name whose hash is genuinely zero
        /// is simply rehashed on each call.
        /// </summary>
        private int _hashcode;

        private static readonly ResponsiveClassNames _all = new ResponsiveClassNames("all");
        private static readonly ResponsiveClassNames _desktop = new ResponsiveClassNames("desktop");
        private static readonly ResponsiveClassNames _none = new ResponsiveClassNames("none");
        private static readonly ResponsiveClassNames _never = new ResponsiveClassNames("never");
        private static readonly ResponsiveClassNames _control = new ResponsiveClassNames("control");
        private static readonly ResponsiveClassNames _minPhoneL = new ResponsiveClassNames("min-phone-l");
        private static readonly ResponsiveClassNames _minTablet = new ResponsiveClassNames("min-tablet");

        public static ResponsiveClassNames All => _all;
        public static ResponsiveClassNames Desktop => _desktop;
        public static ResponsiveClassNames None => _none;
        public static ResponsiveClassNames Never => _never;
        public static ResponsiveClassNames Control => _control;
        public static ResponsiveClassNames MinPhoneL => _minPhoneL;
        public static ResponsiveClassNames MinTablet => _minTablet;

        public string ClassName
        {
            get { return _className; }
        }

        public ResponsiveClassNames(string className)
        {
            _className = className;
        }

        public bool Equals(ResponsiveClassNames other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            // Fast path for the shared static instances and interned literals before the
            // case-insensitive comparison.
            if (ReferenceEquals(_className, other._className))
            {
                return true;
            }

            // For example, "Desktop" equals the shared "desktop" instance.
            return string.Equals(_className, other._className, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ResponsiveClassNames);
        }

        public override int GetHashCode()
        {
            if (_hashcode == 0)
            {
                _hashcode = StringComparer.OrdinalIgnoreCase.GetHashCode(_className);
            }

            return _hashcode;
        }

        public override string ToString()
        {
            return _className.ToString();
        }

        /// <summary>
        /// Both null operands compare equal, and exactly one null compares unequal; only non-null
        /// pairs reach Equals.
        /// </summary>
        public static bool operator ==(ResponsiveClassNames left, ResponsiveClassNames right)
        {
            if (ReferenceEquals(left, null))
            {
                return ReferenceEquals(right, null);
            }

            if (ReferenceEquals(right, null))
            {
                return ReferenceEquals(left, null);
            }

            return left.Equals(right);
        }

        public static bool operator !=(ResponsiveClassNames left, ResponsiveClassNames right)
        {
            return !(left == right);
        }
    }
}
