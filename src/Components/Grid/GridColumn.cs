using Microsoft.AspNetCore.Mvc.ModelBinding;
using TelreTo.Contracts;
using TelreTo.Selmenex.Components.Types;
using TelreTo.Selmenex.Enums;
using TelreTo.Selmenex.Extensions;
using System.Collections.Generic;

namespace TelreTo.Selmenex.Components.Grid
{
    public class GridColumn<T> : BaseComponentItem, IGridColumn where T : class
    {
        private readonly GridComponent<T> _component;
        public string Width { get; set; }
        public string ClientTemplate { get; set; }
        /// <summary>
        /// If setted to true, Makes responsive child rows expandable by row or cell
        /// </summary>
        public bool? Expandable { get; set; }
        /// <summary>
        /// Lower number is higher priority. If specified this needs to be set 
        /// on all columns in the grid. If it is not set on all columns in the 
        /// grid it will not apply for scroll and footer widths.
        /// </summary>
        public int? ResponsivePriority { get; set; }
        /// <summary>
        /// If sorting is enabled, this will specify the preferred direction for the column to be sorted
        /// </summary>
        public ListSortDirection? Order { get; set; }
        public bool Orderable { get; set; }
        public bool Searchable { get; set; }
        public GridComponent<T> Component => _component;
        public ColumnType ColumnType { get; set; }
        public List<Contracts.IdTextPair> Items { get; set; }
        public IDictionary<string, object> HtmlAttributes { get; set; } = new Dictionary<string, object>();
        /// <summary>
        /// None persistent, it's used to iterate in the Column UI Generation sessions
        /// </summary>
        public IDictionary<string, object> HeaderHtmlAttributes { get; set; } = new Dictionary<string, object>();
        public ModelMetadata ModelMetadata { get; set; }
        public List<string> UrlProperties { get; set; }
        /// <summary>
        /// https://legacy.datatables.net/extensions/responsive/classes
        /// </summary>
        public ResponsiveClassNames ResponsiveClassName { get; set; }

        public GridColumn(GridComponent<T> grid)
        {
            _component = grid;
        }

        /// <summary>
        /// Nothing is serialized here, so column settings reach the client by some other route.
        /// </summary>
        protected override void Serialize(IDictionary<string, object> value)
        {
        }
    }

    public abstract class GridColumnBuilderBase<TColumn, TColumnBuilder>
        where TColumn : IGridColumn
        where TColumnBuilder : GridColumnBuilderBase<TColumn, TColumnBuilder>
    {
        public TColumn Column { get; private set; }

        protected GridColumnBuilderBase(TColumn column)
        {
            Column = column;
        }

        public TColumnBuilder Title(string text)
        {
            Column.Title = text;

            return this as TColumnBuilder;
        }

        /// <summary>
        /// An anonymous object is turned into a dictionary and handled the same way as the
        /// dictionary overload.
        /// </summary>
        public TColumnBuilder HeaderHtmlAttributes(object attributes)
        {
            return HeaderHtmlAttributes(attributes.ToDictionary());
        }

        public TColumnBuilder HeaderHtmlAttributes(IDictionary<string, object> attributes)
        {
            MergeAttributes(Column.HeaderHtmlAttributes, attributes);

            return this as TColumnBuilder;
        }

        public TColumnBuilder HtmlAttributes(object attributes)
        {
            return HtmlAttributes(attributes.ToDictionary());
        }

        public TColumnBuilder HtmlAttributes(IDictionary<string, object> attributes)
        {
            MergeAttributes(Column.HtmlAttributes, attributes);

            return this as TColumnBuilder;
        }

        public TColumnBuilder Width(int pixelWidth)
        {
            // Example: 120 becomes "120px".
            Column.Width = pixelWidth + "px";

            return this as TColumnBuilder;
        }

        /// <summary>
        /// The string is stored as given, so units such as "20%" must be part of it.
        /// </summary>
        public TColumnBuilder Width(string value)
        {
            Column.Width = value;

            return this as TColumnBuilder;
        }

        public TColumnBuilder Visible(bool value)
        {
            Column.Visible = value;

            return this as TColumnBuilder;
        }

        private static void MergeAttributes(
            IDictionary<string, object> target,
            IDictionary<string, object> attributes)
        {
            target.Merge(attributes);
        }
    }
}
