/*
 * Maps each column ordering to a descriptor that names the property to sort by. The column is
 * found by its index in the columns array, and the result keeps the input order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelreTo.Contracts;

namespace TelreTo.Selmenex.Extensions
{
    public static class OrderDescriptorExtensions
    {
        public static ColumnOrderDescriptor[] GetOrderMemberDescriptor(this IEnumerable<ColumnOrder> orders,
                                                                       Column[] columns)
        {
            var descriptions = new List<ColumnOrderDescriptor>();
            foreach (var order in orders)
            {
                // order.Column is used as an array index, so an index out of range throws. A null
                // slot is skipped without error, while a column with no name throws.
                var col = columns[order.Column];
                if (col is object)
                {
                    var orderBy = col.Name;
                    if (!orderBy.HasValue())
                    {
                        throw new ArgumentOutOfRangeException($"Property not found!");
                    }

                    descriptions.Add(order.ConvertToDescriptor(orderBy));
                }
            }

            return descriptions.ToArray();
        }
    }
}
