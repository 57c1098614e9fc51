/*
 * Turns a grid's column list into the script text of a column-definition array. Serialize walks
 * the columns and dispatches on each column type to a Bind method. That method picks one of the
 * format strings below and appends a finished entry to a shared StringBuilder. FixedColumnOptions
 * separately adds fixed-column and scrolling options into the grid's options dictionary. Doubled
 * braces in the formats are string.Format escapes for literal braces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using TelreTo.Contracts;
using TelreTo.Selmenex.Components.Grid;
using TelreTo.Selmenex.Enums;
using TelreTo.Selmenex.Extensions;
using TelreTo.Expressions;

namespace TelreTo.Selmenex.Components.Extensions
{
    public static class GridColumnExtensions
    {
        /// <summary>
        /// The name and underscore fields get the same property name, while meta and composer carry
        /// type and composing information. GetPropertyData("title") yields { "name": "title", "_":
        /// "title", "meta": "null", "composer": "null" }, with null written as a quoted string.
        /// </summary>
        private static readonly string PropertyDataFormat = "{{ \"name\": \"{0}\", \"_\": \"{1}\", \"meta\": \"{2}\", \"composer\": \"{3}\" }}";
        /// <summary>
        /// Used for composable columns; the data slot takes an already formatted property object,
        /// unquoted.
        /// </summary>
        private static readonly string DataOnlyFormatWithComposer = "{{ \"name\": \"{0}\", \"data\":{1}, \"visible\": {2} }},";
        private static readonly string DataOnlyFormat = "{{\"name\": \"{0}\", \"data\":{1}, \"visible\":{2}, \"orderable\": {3} }},";
        private static readonly string DataRenderFormat = "{{\"name\": \"{0}\", \"data\":{1}, \"visible\":{2}, \"orderable\": {3}, \"render\": {4} }},";
        /// <summary>
        /// Here the render slot takes the body of a function, not a whole function.
        /// </summary>
        private static readonly string DataRenderForBooleanFormat = "{{\"name\": \"{0}\", \"data\":{1}, \"visible\":{2}, \"orderable\": {3}, \"render\": function (data, type, row, meta) {{ {4} }} }},";
        /// <summary>
        /// Hands a cell to a named client template, passing on the same four arguments the render
        /// callback received.
        /// </summary>
        private static readonly string GridTemplateRenderFormat = "function (data, type, row, meta) {{ return " + Globals.PrefixJs + ".templates.{0}(data, type, row, meta); }}";

        private static string GetPropertyData(string propName)
        {
            return string.Format(PropertyDataFormat, propName, propName, "null", "null");
        }

        private static string GetPropertyData(string propName, string typeName, string composer)
        {
            return string.Format(PropertyDataFormat, propName, propName, typeName, composer);
        }

        /// <summary>
        /// When GetNonNullableType returns a type, its name with "?" appended becomes meta; a
        /// returned type named Int32 gives "Int32?". Otherwise the model type's own name is used.
        /// The composer is always empty here.
        /// </summary>
        private static string GetPropertyDataFromType(ModelMetadata modelMetadata, string propName)
        {
            var metaType = string.Empty;
            if (modelMetadata.ModelType.GetNonNullableType() != null)
            {
                metaType = modelMetadata.ModelType.GetNonNullableType().Name + "?";
            }
            else
            {
                metaType = modelMetadata.ModelType.Name;
            }

            var composer = string.Empty;

            return GetPropertyData(propName, metaType, composer);
        }

        /// <summary>
        /// The column name written is PropertyName when set, otherwise Name.
        /// </summary>
        private static void BindPropertyColumn<T>(GridColumn<T> column, string visibility, string orderable, StringBuilder sb) where T : class
        {
            var jsPropName = string.Empty;
            // With metadata, the data path is the camel-cased property name; without it, the
            // column's Name is used unchanged.
            if (column.ModelMetadata != null)
            {
                jsPropName = GetPropertyDataFromType(column.ModelMetadata, column.PropertyName.ToCamelCase());
            }
            else
            {
                jsPropName = GetPropertyData(column.Name);
            }

            // A property column without metadata is written as plain data.
            if (column.ModelMetadata?.ModelType.IsEnumType() == true)
            {
                // The enum's key-text pairs are embedded in the render function, so the client
                // converts stored values to text with no further request.
                var keyTextPairs = EnumHelper.GetSelectList(column.ModelMetadata.ModelType).ToList();
                var serialized = column.Component.JsonSerializer.SerializeCamelCase(keyTextPairs);
                sb.AppendFormat(DataRenderFormat, column.PropertyName ?? column.Name, jsPropName, visibility, orderable, "function (data, type, row, meta) { var items = " + serialized + "; return " + Globals.PrefixJs + ".utils.enumConverter(data, items); }");
            }
            else if (column.ModelMetadata?.ModelType == typeof(bool) || column.ModelMetadata?.ModelType == typeof(bool?))
            {
                // Both bool and nullable bool columns go through the boolean converter.
                sb.AppendFormat(DataRenderForBooleanFormat, column.PropertyName ?? column.Name, jsPropName, visibility, orderable, "return " + Globals.PrefixJs + ".utils.booleanConverter(data);");
            }
            else
            {
                sb.AppendFormat(DataOnlyFormat, column.PropertyName ?? column.Name, jsPropName, visibility, orderable);
            }
        }

        /// <summary>
        /// Enum columns with metadata bypass the generic template path. They embed the enum's items
        /// and either convert values directly or pass the items as a fifth argument to the named
        /// template.
        /// </summary>
        private static void BindTemplateColumn<T>(GridColumn<T> column, string visibility, string orderable, StringBuilder sb) where T : class
        {
            var template = string.Empty;
            if (column.ModelMetadata != null)
            {
                if (column.ModelMetadata.ModelType.IsEnumType())
                {
                    // The meta field is the literal "enum" rather than a type name, and the
                    // composer is empty.
                    var jsPropName = GetPropertyData(column.PropertyName.ToCamelCase(), "enum", "");
                    var keyTextPairs = EnumHelper.GetSelectList(column.ModelMetadata.ModelType).ToList();
                    var serialized = column.Component.JsonSerializer.SerializeCamelCase(keyTextPairs);
                    if (String.IsNullOrEmpty(column.ClientTemplate))
                    {
                        sb.AppendFormat(DataRenderFormat, column.PropertyName, jsPropName, visibility, orderable, "function (data, type, row, meta) { var items = " + serialized + "; return " + Globals.PrefixJs + ".utils.enumConverter(data, items); }");
                    }
                    else
                    {
                        sb.AppendFormat(DataRenderFormat, column.PropertyName, jsPropName, visibility, orderable, "function (data, type, row, meta) { var items = " + serialized + "; return " + Globals.PrefixJs + ".templates." + column.ClientTemplate + "(data, type, row, meta, items); }");
                    }
                }
                else
                {
                    var jsPropName = GetPropertyDataFromType(column.ModelMetadata, column.PropertyName.ToCamelCase());
                    template = string.Format(GridTemplateRenderFormat, column.ClientTemplate);

                    sb.AppendFormat(DataRenderFormat, column.PropertyName, jsPropName, visibility, orderable, template);
                }
            }
            else
            {
                // Without metadata there is no property to read, so the data field is a literal
                // whose data is null. The template defaults to gridBtnDetail when none is given.
                if (String.IsNullOrEmpty(column.ClientTemplate))
                {
                    template = string.Format(GridTemplateRenderFormat, "gridBtnDetail");
                }
                else
                {
                    template = string.Format(GridTemplateRenderFormat, column.ClientTemplate);
                }

                sb.AppendFormat(DataRenderFormat, column.PropertyName, "{name: '" + column.PropertyName + "', data: null}", visibility, orderable, template);
            }
        }

        private static void BindLinkColumn<T>(GridColumn<T> column, string visibility, string orderable, StringBuilder sb) where T : class
        {
            // The default is written back onto the column itself, so it stays set after
            // serialization.
            if (string.IsNullOrEmpty(column.ClientTemplate))
            {
                column.ClientTemplate = "linkColumnDefaultTemplate";
            }

            // UrlProperties ["id", "code"] give the composer "id,code". The name and underscore
            // fields take the column's Name, while meta takes PropertyName.
            var composer = string.Join(",", column.UrlProperties);
            var jsPropName = GetPropertyData(column.Name, column.PropertyName, composer);
            var template = string.Format(GridTemplateRenderFormat, column.ClientTemplate);
            // Link columns are never orderable: "false" is written here whatever the caller
            // passes.
            sb.AppendFormat(DataRenderFormat, column.PropertyName, jsPropName, visibility, "false", template);
        }

        /// <summary>
        /// Shows the text of the item whose id the cell holds, as enum columns do.
        /// </summary>
        private static void BindForeignColumn<T>(GridColumn<T> column, string visibility, string orderable, StringBuilder sb) where T : class
        {
            var jsPropName = GetPropertyDataFromType(column.ModelMetadata, column.PropertyName.ToCamelCase());
            // Null Items give an empty list, so the client gets items = []. Each Id becomes Key,
            // giving the same pair shape that enumConverter receives for enum columns.
            var keyTextPairs = (column.Items ?? new List<IdTextPair>()).Select(x => new KeyTextPair { Key = x.Id, Text = x.Text }).ToList();
            var serialized = column.Component.JsonSerializer.SerializeCamelCase(keyTextPairs);
            sb.AppendFormat(DataRenderFormat, column.PropertyName, jsPropName, visibility, orderable, "function (data, type, row, meta) { var items = " + serialized + "; return " + Globals.PrefixJs + ".utils.enumConverter(data, items); }");
        }

        /// <summary>
        /// Composable columns are always written hidden. The name, underscore and meta fields all
        /// carry the property name, and the composer lists the URL properties.
        /// </summary>
        private static void BindComposableColumn<T>(GridColumn<T> column, StringBuilder sb) where T : class
        {
            var propertyName = column.PropertyName;
            var composer = string.Join(",", column.UrlProperties);
            var jsPropName = string.Format(PropertyDataFormat, propertyName, propertyName, propertyName, composer);
            sb.AppendFormat(DataOnlyFormatWithComposer, propertyName, jsPropName, "false", "false");
        }

        public static void SetColumnTypeProperty<T>(this ColumnType columnType,
            GridColumn<T> column,
            StringBuilder sb,
            IJsonSerializer serializer) where T : class
        {
            // Both flags become the literal script words true and false before dispatch.
            var visibility = column.Visible ? "true" : "false";
            var orderable = column.Orderable ? "true" : "false";

            switch (columnType)
            {
                case ColumnType.Property:
                    BindPropertyColumn<T>(column, visibility, orderable, sb);
                    break;
                case ColumnType.Template:
                    BindTemplateColumn<T>(column, visibility, orderable, sb);
                    break;
                case ColumnType.Foreign:
                    BindForeignColumn<T>(column, visibility, orderable, sb);
                    break;
                case ColumnType.Link:
                    // Ordering is forced off for link columns regardless of the column's own flag.
                    BindLinkColumn<T>(column, visibility, "false", sb);
                    break;
                case ColumnType.Composable:
                    BindComposableColumn<T>(column, sb);
                    break;
                // Unknown column types append nothing, so they are left out of the array.
                default:
                    break;
            }
        }

        /// <summary>
        /// Each column entry ends with its own comma, so entries are appended between the brackets
        /// with no separator handling; an empty list gives "[]".
        /// </summary>
        public static string Serialize<T>(this IList<GridColumn<T>> columns) where T : class
        {
            var sb = new StringBuilder();
            sb.Append("[");
            foreach (var column in columns)
            {
                // Each column uses the JSON serializer of its own component.
                column.ColumnType.SetColumnTypeProperty(column, sb, column.Component.JsonSerializer);
            }
            sb.Append("]");
            
            return sb.ToString();
        }

        /// <summary>
        /// Works by adding to the passed options dictionary; the returned string is always empty.
        /// Dictionary.Add throws if fixedColumns, scrollY or scrollX is already present.
        /// </summary>
        public static string FixedColumnOptions<TModel>(this GridComponent<TModel> component, 
            Dictionary<string, object> dictionary) where TModel : class
        {
            var leftColumns = component.FixedLeftColumns;
            var rightColumns = component.FixedRightColumns;
            var scrollY = component.ScrollY;
            // Only zero counts as absent for the other side. If one count is negative, none of the
            // three cases holds and no fixed columns are written.
            var leftAndRight = rightColumns > 0 && leftColumns > 0;
            var rightOnly = rightColumns > 0 && leftColumns == 0;
            var leftOnly = leftColumns > 0 && rightColumns == 0;
            
            var valueDescriptor = new SerializerDescriptor { Key = "fixedColumns" };
            var strBuilder = new StringBuilder();
            var valueAdded = false;
            if (leftAndRight)
            {
                valueAdded = true;
                // Left 2 and right 1 give "{leftColumns:2, rightColumns:1}".
                strBuilder.Append("{leftColumns:" + leftColumns + ", rightColumns:" + rightColumns + "}");
            }
            else if (leftOnly)
            {
                valueAdded = true;
                strBuilder.Append("{leftColumns:" + leftColumns + "}");
            }
            else if (rightOnly)
            {
                valueAdded = true;
                strBuilder.Append("{rightColumns:" + rightColumns + "}");
            }

            if (valueAdded)
            {
                valueDescriptor.Value = strBuilder.ToString();
                dictionary.Add("fixedColumns", valueDescriptor);
            }

            if (scrollY > 0)
            {
                dictionary.Add("scrollY", scrollY);
            }

            // Horizontal scrolling is turned on only together with fixed columns; scrollY alone
            // does not add it.
            if (valueAdded)
            {
                dictionary.Add("scrollX", true);
            }

            return string.Empty;
        }
    }
}
