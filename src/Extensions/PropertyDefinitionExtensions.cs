/*
 * Uses reflection to build the list of PropertyDefinition entries that describe a type's
 * properties to filter and view-model UIs. Both public entry points call GetPropertyDefinitions;
 * they differ only in whether properties with filtering disabled are kept. Each property is
 * unwrapped from nullable and collection types and labelled. It is then filled from
 * PropertyDescriptorAttribute and mapped to an input-type string. Next it is passed to every
 * registered IPropertyDefinitionFilter, and it is kept if it is still Enabled. The sorted list is
 * cached process-wide, so later calls with the same key get the same list instance.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using TelreTo.Contracts;
using TelreTo.Selmenex.Enums;
using TelreTo.Expressions;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace TelreTo.Selmenex.Extensions
{
    public static class PropertyDefinitionExtensions
    {
        /// <summary>
        /// Maps a definition's Type name, or "Select", to a lower-cased FilterInputType name,
        /// ignoring case. For example, typeof(int).Name "Int32" matches TypeCode.Int32 and gives
        /// "text", while Boolean gives "radio".
        /// </summary>
        private static readonly Dictionary<string, string> _defaultInputTypes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "HiddenInput", FilterInputType.Hidden.ToString().ToLowerInvariant() },
            { "Password", FilterInputType.Password.ToString().ToLowerInvariant() },
            { "Text", FilterInputType.Text.ToString().ToLowerInvariant() },

            // Select
            { "Select", FilterInputType.Select.ToString().ToLowerInvariant() },
            // Enum
            { "Enum", FilterInputType.Enum.ToString().ToLowerInvariant() },
            // DateTime
            { "DateTime", FilterInputType.DateTime.ToString().ToLowerInvariant() },
            // Numeric
            { TypeCode.Int16.ToString(), FilterInputType.Text.ToString().ToLowerInvariant() },
            { TypeCode.Int64.ToString(), FilterInputType.Text.ToString().ToLowerInvariant() },
            { TypeCode.Int32.ToString(), FilterInputType.Text.ToString().ToLowerInvariant() },
            { TypeCode.Single.ToString(), FilterInputType.Text.ToString().ToLowerInvariant() },
            { TypeCode.Double.ToString(), FilterInputType.Text.ToString().ToLowerInvariant() },
            // Boolean
            { TypeCode.Boolean.ToString(), FilterInputType.Radio.ToString().ToLowerInvariant() },
            // Decimal
            { TypeCode.Decimal.ToString(), FilterInputType.Text.ToString().ToLowerInvariant() },
            // Guid, String
            { "Guid", FilterInputType.Text.ToString().ToLowerInvariant() },
            { TypeCode.String.ToString(), FilterInputType.Text.ToString().ToLowerInvariant() },

            // None
            { TypeCode.Object.ToString(), FilterInputType.None.ToString().ToLowerInvariant() }
        };

        /// <summary>
        /// Keyed by type name, casing mode, filter mode and excluded properties; the registered
        /// filters are not in the key, so the first result is reused for later calls that differ
        /// only in those.
        /// </summary>
        private static readonly ConcurrentDictionary<string, List<PropertyDefinition>> PropertiesCache =
            new ConcurrentDictionary<string, List<PropertyDefinition>>();

        /// <summary>
        /// Filter mode: properties whose EnableFilter() is false are skipped.
        /// </summary>
        public static List<PropertyDefinition> AsPropertyDefinitionsForFilter(this Type type, 
            ViewContext viewContext, bool asCamelCase = false, params string[] excludeProperties)
        {
            return GetPropertyDefinitions(type, viewContext, false, asCamelCase, excludeProperties);
        }

        /// <summary>
        /// View-model mode: properties with filtering disabled are kept as well.
        /// </summary>
        public static List<PropertyDefinition> AsPropertyDefinitionsForViewModel(this Type type, 
            ViewContext viewContext, bool asCamelCase = false, params string[] excludeProperties)
        {
            return GetPropertyDefinitions(type, viewContext, true, asCamelCase, excludeProperties);
        }

        private static List<PropertyDefinition> GetPropertyDefinitions(Type type, 
            ViewContext viewContext, bool includeDisabledFilter, bool asCamelCase = false, params string[] excludeProperties)
        {
            // Example: type "App.User" with camel case on, filter mode off and "Id" excluded gives
            // "App.UserTrueFalseId".
            var key = string.Concat(type.FullName, asCamelCase.ToString(), includeDisabledFilter.ToString(), string.Join(",", excludeProperties));
            // On a cache hit, no reflection or filter runs. Callers share the cached list, so
            // changing it changes it for every later caller.
            if (PropertiesCache.TryGetValue(key, out List<PropertyDefinition> propertyDefinitions))
            {
                return propertyDefinitions;
            }

            // Static properties are included along with instance ones.
            var properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
            var filterInterceptors = viewContext.HttpContext.RequestServices.GetServices<IPropertyDefinitionFilter>().ToList();
            var definitions = new List<PropertyDefinition>();
            foreach (var prop in properties)
            {
                if (excludeProperties.Contains(prop.Name))
                {
                    continue;
                }

                var propType = prop.PropertyType.GetNonNullableType();
                var isArray = false;
                // Properties that lack a getter or a setter are skipped.
                if (!prop.CanRead || !prop.CanWrite)
                {
                    continue;
                }

                if (!prop.EnableFilter() && !includeDisabledFilter)
                {
                    continue;
                }

                // For example, List<int> becomes int through its generic argument. int[] has no
                // generic arguments, so it becomes int through GetElementType. Both are marked as
                // arrays.
                if (propType.IsPrimitiveArrayType() || propType.IsPrimitiveIEnumerableType())
                {
                    isArray = true;
                    var genericTypes = propType.GetGenericArguments();
                    if (genericTypes.Any())
                    {
                        propType = genericTypes[0];
                    }
                    else
                    {
                        propType = propType.GetElementType();
                    }
                }
                
                // Arrays of non-primitive elements are unwrapped too. Their element type then
                // reaches the input-type lookup below, which throws unless the property is
                // selectable or the type name has an entry.
                if (propType.IsArray && !propType.IsPrimitiveArrayType())
                {
                    isArray = true;
                    propType = propType.GetElementType();
                }

                // Reference types that are not collections are left out of the definitions.
                if (propType.IsReferenceType() && !isArray)
                {
                    continue;
                }

                var propDefinition = new PropertyDefinition();
                propDefinition.OriginalName = prop.Name;
                propDefinition.Name = asCamelCase ? prop.Name.ToCamelCase() : prop.Name;
                
                // StartsWith is the default filter operator; PropertyDescriptorAttribute can
                // replace it below.
                propDefinition.DefaultFilterBehavior = FilterOperator.StartsWith.Tokenizer();

                propDefinition.IsRequired = prop.IsRequired();
                propDefinition.Message = prop.HasRequiredMessage();
                var propDescriptor = prop.GetCustomAttribute<PropertyDescriptorAttribute>();
                // Without a display value the label comes from the name, so "FirstName" becomes
                // "First name".
                propDefinition.Label = prop.GetDisplayValue() ?? prop.Name.ToSentenceCase();

                if (propDescriptor is object)
                {
                    propDefinition.Order = propDescriptor.Order;
                    propDefinition.DefaultFilterBehavior = propDescriptor.DefaultFilterBehavior.Tokenizer();
                    if (propDescriptor.IsSelectable)
                    {
                        propDefinition.IsSelectable = true;
                    }

                    if (propDescriptor.IsIdentity)
                    {
                        propDefinition.IsIdentity = true;
                    }

                    if (propDescriptor.IsCheckable)
                    {
                        propDefinition.IsCheckable = true;
                    }

                    if (propDescriptor.IsFullDateTime)
                    {
                        propDefinition.IsFullDateTime = true;
                    }

                    if (!string.IsNullOrEmpty(propDescriptor.ComparableWith))
                    {
                        propDefinition.ComparableWith = propDescriptor.ComparableWith;
                    }

                    if (!string.IsNullOrEmpty(propDescriptor.DataSourceUrl))
                    {
                        propDefinition.DataSourceUrl = propDescriptor.DataSourceUrl;
                    }

                    if (!string.IsNullOrEmpty(propDescriptor.CascadeFrom))
                    {
                        propDefinition.CascadeFrom = propDescriptor.CascadeFrom;
                    }

                    if (!string.IsNullOrEmpty(propDescriptor.Mask))
                    {
                        propDefinition.Mask = propDescriptor.Mask;
                    }

                    // An Args entry "multiple" marks even a scalar property as an array.
                    if (propDescriptor.Args is object && propDescriptor.Args.Any() 
                        && propDescriptor.Args.Contains("multiple"))
                    {
                        isArray = true;
                    }

                    propDefinition.MinimumInputLength = propDescriptor.MinimumInputLength;
                }

                // bool gets Type "Boolean", which the table maps to a radio input. Enums get Type
                // "Enum" and their select list.
                if (typeof(bool) == propType)
                {
                    propDefinition.IsBoolean = true;
                    propDefinition.Type = propType.Name;
                }
                else if (propType.IsEnumType())
                {
                    propDefinition.Type = "Enum";
                    propDefinition.Items = EnumHelper.GetSelectList(propType);
                }
                else
                {
                    propDefinition.Type = propType.Name;
                }

                // A selectable property looks up "Select" whatever its type, so a selectable int
                // gets "select".
                var propTypeOfDefaultInput = propDefinition.IsSelectable ? "Select" : propDefinition.Type;
                propDefinition.IsArray = isArray;
                if (!_defaultInputTypes.TryGetValue(propTypeOfDefaultInput, out string inputType))
                {
                    // Any type name missing from the table, such as Byte or DateTimeOffset, stops
                    // the whole build with an exception.
                    throw new ArgumentOutOfRangeException($"Property Type ile eşleşen DefaultInputType bulunamadı!");
                }

                propDefinition.InputType = inputType;

                // Filters run after every built-in value is set, so they can override any of them,
                // including Enabled.
                filterInterceptors?.ForEach(f =>
                {
                    f.Invoke(viewContext, prop, propDefinition, includeDisabledFilter);
                });

                if (propDefinition.Enabled)
                {
                    definitions.Add(propDefinition);
                }
            }

            // Final order: positive Order values ascending, then Order 0 by label, then negative
            // Order by label. For example, entries with orders 2, 0 "B", 1, -1 "A" and 0 "A" come
            // out as 1, 2, "A", "B", and finally the -1 entry.
            var orderedNegatives = definitions.Where(x => x.Order < 0)
                                              .OrderBy(x => x.Label)
                                              .ToList();

            var orderedZeros = definitions.Where(x => x.Order == 0)
                                          .OrderBy(x => x.Label)
                                          .ToList();

            var orderedDefinitions = definitions.Where(x => x.Order > 0)
                                                .OrderBy(x => x.Order)
                                                .ToList().Concat(orderedZeros)
                                                         .Concat(orderedNegatives)
                                                         .Distinct().ToList();

            // Two concurrent misses may both build a list. Only the first is cached, and the other
            // caller gets its own uncached list.
            PropertiesCache.TryAdd(key, orderedDefinitions);

            return orderedDefinitions;
        }
    }
}
