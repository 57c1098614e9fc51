/*
 * Describes how one property is presented and validated on a page: its label, input type,
 * selectable items, cascading source, mask, order and required flag.
 */
using System;
using System.Collections.Generic;
using TelreTo.Contracts;

namespace TelreTo.Selmenex
{
    public class PropertyDefinition
    {
        /// <summary>
        /// Each new definition gets a fresh Guid Id and an empty Items list, and starts enabled and
        /// bound; IsIdentity is false.
        /// </summary>
        public PropertyDefinition()
        {
            Id = Guid.NewGuid();
            Items = new List<KeyTextPair>();
            EnableBinding = true;
            Enabled = true;
            IsIdentity = false;
        }

        public Guid Id { get; set; }

        public bool Enabled { get; set; }

        public string Name { get; set; }

        public string OriginalName { get; set; }

        public string Label { get; set; }

        public string Type { get; set; }

        public string Message { get; set; }

        public string InputType { get; set; }

        public string ComparableWith { get; set; }

        public bool EnableBinding { get; set; }

        public bool IsSelectable { get; set; }

        public bool IsCheckable { get; set; }

        public bool IsArray { get; set; }

        public bool IsIdentity { get; set; }

        public bool IsBoolean { get; set; }

        public string DataSourceUrl { get; set; }

        /// <summary>
        /// Starts empty rather than null, so callers can add items without a null check.
        /// </summary>
        public IList<KeyTextPair> Items { get; set; }

        public string CascadeFrom { get; set; }

        public string Mask { get; set; }

        public int Order { get; set; }

        public string DefaultFilterBehavior { get; set; }

        public bool IsRequired { get; set; }

        public int MinimumInputLength { get; set; }

        public bool IsFullDateTime { get; set; }

        /// <summary>
        /// Shows only Order and Label, so Order 2 with Label Name gives "Order: 2, Label:Name".
        /// </summary>
        public override string ToString()
        {
            return string.Format("Order: {0}, Label:{1}", Order, Label);
        }
    }
}
