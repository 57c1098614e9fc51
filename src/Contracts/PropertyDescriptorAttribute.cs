using System;

namespace TelreTo.Contracts
{
    /// <summary>
    /// Tells how a model property is shown, ordered and filtered on the client.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyDescriptorAttribute : Attribute
    {
        public int Order { get; set; }

        public FilterOperator DefaultFilterBehavior { get; set; } = FilterOperator.StartsWith;

        /// <summary>
        /// When false, the property is left out of filter panels.
        /// </summary>
        public bool EnableFilter { get; set; } = true;

        public bool IsSelectable { get; set; }

        public bool IsIdentity { get; set; }

        public bool IsCheckable { get; set; }

        public bool IsFullDateTime { get; set; }

        public string ComparableWith { get; set; }

        public string DataSourceUrl { get; set; }

        public string CascadeFrom { get; set; }

        public string Mask { get; set; }

        public string[] Args { get; set; }

        public int MinimumInputLength { get; set; }
    }
}
