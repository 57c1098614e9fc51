/*
 * Adds grid columns to a GridComponent through a fluent binder. Each method turns a model member
 * selector into a GridColumn, fills in its title, property name, type and attributes, appends it
 * to Component.Columns and returns the binder for chaining. Expression text comes from the base
 * class's ModelExpressionProvider, and metadata comes from the component's HtmlHelper metadata
 * provider. The Column property always points at the column made by the most recent call, and
 * columns land in Component.Columns in the order the calls are made.
 */
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Routing;
using TelreTo.Contracts;
using TelreTo.Selmenex.Components.Grid;
using TelreTo.Selmenex.Enums;
using TelreTo.Selmenex.Extensions;
using TelreTo.Selmenex.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace TelreTo.Selmenex.Components
{
    public class ColumnBinder<TModel> : ColumnBinderBase<TModel>
        where TModel: class
    {
        /// <summary>
        /// Every column method replaces this, so after a chain it holds only the last column added.
        /// </summary>
        public GridColumn<TModel> Column { get; set; }

        public ColumnBinder(GridComponent<TModel> component)
            :base(component)
        {
            
        }

        /// <summary>
        /// Returns the model expression text, such as "Address.City" for x =&gt; x.Address.City,
        /// which the columns below keep as their property name.
        /// </summary>
        protected string GetExpressionNameInternal<TProperty>(Expression<Func<TModel, TProperty>> expression)
        {
            return ModelExpressionProvider.GetExpressionText(expression);
        }

        /// <summary>
        /// Reads the metadata of the selected member on the type that holds it, so x =&gt;
        /// x.Address.City gives City's metadata on the Address type.
        /// </summary>
        protected ModelMetadata GetMetadataInternal<TProperty>(Expression<Func<TModel, TProperty>> expression)
        {
            // The selector body must be a direct member access, because any other node type fails
            // this cast with InvalidCastException. member.Expression.Type is the owning type of
            // the last member in the path.
            var member = (MemberExpression)expression.Body;
            return Component.HtmlHelper.MetadataProvider.GetMetadataForProperty(member.Expression.Type, member.Member.Name);
        }

        /// <summary>
        /// Bindable olan property Column olarak eklenir.
        /// </summary>
        public ColumnBinder<TModel> Bind<TItem>(Expression<Func<TModel, TItem>> propertySelector, string displayPropName = "", object htmlAttributes = null)
        {
            var pName = GetExpressionNameInternal(propertySelector);

            // Bind, ForeignColumn and the selector form of TemplateColumn store this
            // component-prefixed field name, while LinkColumn and ComposableColumn keep the raw
            // expression text.
            var propName = Component.GetFullHtmlFieldName(pName);
            // Lookup is by the selected member, so a nested path like "Address.City" finds City.
            var metadata = GetMetadataInternal(propertySelector);
            // The header falls back from DisplayName to the member name, and a non-empty
            // displayPropName wins over both. A member City with DisplayName "Town" gets "Town",
            // and passing "Place" gives "Place".
            var headerText = string.IsNullOrEmpty(metadata.DisplayName) ? metadata.PropertyName : metadata.DisplayName;
            if (!string.IsNullOrEmpty(displayPropName))
            {
                headerText = displayPropName;
            }

            // A null htmlAttributes gives an empty RouteValueDictionary, so HtmlAttributes is
            // never null on the columns that set it.
            Column = new GridColumn<TModel>(Component)
            {
                ModelMetadata = metadata,
                Title = headerText,
                PropertyName = propName,
                ColumnType = ColumnType.Property,
                HtmlAttributes = new RouteValueDictionary(htmlAttributes)
            };

            Component.Columns.Add(Column);
            return this;
        }

        /// <summary>
        /// ForeignKey olan property tanımlanır.
        /// Gelen List datasource ile Id Value bağlanarak Text gösterilir
        /// </summary>
        public ColumnBinder<TModel> ForeignColumn<TItem>(Expression<Func<TModel, TItem>> propertySelector, List<IdTextPair> items, object htmlAttributes = null)
        {
            var pName = GetExpressionNameInternal(propertySelector);

            var propName = Component.GetFullHtmlFieldName(pName);
            var metadata = GetMetadataInternal(propertySelector);
            // Unlike Bind, the header cannot be overridden here; only metadata decides it.
            var headerText = string.IsNullOrEmpty(metadata.DisplayName) ? metadata.PropertyName : metadata.DisplayName;

            // ColumnType.Foreign together with the caller's Items list sets this column apart from
            // a Bind column; the title rules are the same, minus the override.
            Column = new GridColumn<TModel>(Component)
            {
                ModelMetadata = metadata,
                Title = headerText,
                PropertyName = propName,
                ColumnType = ColumnType.Foreign,
                Items = items,
                HtmlAttributes = new RouteValueDictionary(htmlAttributes)
            };

            Component.Columns.Add(Column);
            return this;
        }

        /// <summary>
        /// Link kolonu. 
        /// Text property değeri tıklanabilirlik oluşturur.
        /// URL i variableProperty=cellData şeklinde oluşturur
        /// </summary>
        public ColumnBinder<TModel> LinkColumn<TProperty>(Expression<Func<TModel, TProperty>> propertySelector, string title,
            string text,
            string clientTemplateId = "",
            object htmlAttributes = null,
            params Expression<Func<TModel, object>>[] properties)
        {
            var pName = GetExpressionNameInternal(propertySelector);
            // Each extra selector is reduced to its property name through PropertyHelper. The
            // query runs only at the ToList below, and no selectors give an empty list.
            var urlProperties = properties.Select(x => PropertyHelper.GetPropertyInfo(x)).Select(x => x.Name);

            // Link columns get no ModelMetadata and are neither orderable nor searchable; text
            // goes to Name and title goes to Title.
            Column = new GridColumn<TModel>(Component)
            {
                Orderable = false,
                Searchable = false,
                PropertyName = pName,
                ClientTemplate = clientTemplateId,
                Name = text,
                Title = title,
                ColumnType = ColumnType.Link,
                UrlProperties = urlProperties.ToList(),
                HtmlAttributes = new RouteValueDictionary(htmlAttributes)
            };

            Component.Columns.Add(Column);
            return this;
        }

        public ColumnBinder<TModel> ComposableColumn<TProperty>(Expression<Func<TModel, TProperty>> propertySelector, params Expression<Func<TModel, object>>[] properties)
        {
            var pName = GetExpressionNameInternal(propertySelector);
            var urlProperties = properties.Select(x => PropertyHelper.GetPropertyInfo(x)).Select(x => x.Name);
            var metadata = GetMetadataInternal(propertySelector);

            // Composable columns are created hidden, with no Title or HtmlAttributes, and carry
            // the extra property names in UrlProperties.
            Column = new GridColumn<TModel>(Component)
            {
                ModelMetadata = metadata,
                PropertyName = pName,
                ColumnType = ColumnType.Composable,
                UrlProperties = urlProperties.ToList(),
                Visible = false
            };

            Component.Columns.Add(Column);
            return this;
        }

        public ColumnBinder<TModel> TemplateColumn<TItem>(Expression<Func<TModel, TItem>> propertySelector, string title, string clientTemplateId = "",
            List<IdTextPair> items = null, object htmlAttributes = null)
        {
            var pName = GetExpressionNameInternal(propertySelector);
            var propName = Component.GetFullHtmlFieldName(pName);
            var metadata = GetMetadataInternal(propertySelector);

            // The header comes only from the title argument, never from metadata, and Items may
            // stay null.
            Column = new GridColumn<TModel>(Component)
            {
                ModelMetadata = metadata,
                PropertyName = propName,
                ClientTemplate = clientTemplateId,
                ColumnType = ColumnType.Template,
                Title = title,
                Items = items,
                HtmlAttributes = new RouteValueDictionary(htmlAttributes)
            };

            Component.Columns.Add(Column);
            return this;
        }

        /// <summary>
        /// Model property karşılığı olmayan ClientTemplate tipi column
        /// </summary>
        public ColumnBinder<TModel> TemplateColumn(string title, string clientTemplateId = "", object htmlAttributes = null)
        {
            // With no model member, the title doubles as PropertyName, so two such columns with
            // the same title share one property name.
            Column = new GridColumn<TModel>(Component)
            {
                Orderable = false,
                Searchable = false,
                PropertyName = title,
                ClientTemplate = clientTemplateId,
                Title = title,
                ColumnType = ColumnType.Template,
                HtmlAttributes = new RouteValueDictionary(htmlAttributes)
            };

            Component.Columns.Add(Column);
            return this;
        }

    }
}
