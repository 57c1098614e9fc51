/*
 * Chainable extensions for grid column binders. Each writes a display or sorting setting onto the
 * binder's column and returns the binder. The column serializer and the grid's header rendering
 * later read these settings.
 */
using TelreTo.Contracts;
using TelreTo.Selmenex.Components.DateTimePicker;
using TelreTo.Selmenex.Components.AutoComplete;
using TelreTo.Selmenex.Components.Grid;

namespace TelreTo.Selmenex.Components.Extensions
{
    public static class ColumBinderExtensions
    {
        public static ColumnBinder<TModel> Visible<TModel>(this ColumnBinder<TModel> binder, bool value) where TModel : class
        {
            binder.Column.Visible = value;
            return binder;
        }

        /// <summary>
        /// Setting a direction also turns ordering back on, so calling Order after DisableOrder
        /// leaves the column sortable.
        /// </summary>
        public static ColumnBinder<TModel> Order<TModel>(this ColumnBinder<TModel> binder, ListSortDirection value)
            where TModel : class
        {
            binder.Column.Order = value;
            binder.Column.Orderable = true;
            return binder;
        }

        /// <summary>
        /// Only the orderable flag is cleared; any direction set earlier stays on the column.
        /// </summary>
        public static ColumnBinder<TModel> DisableOrder<TModel>(this ColumnBinder<TModel> binder) where TModel : class
        {
            binder.Column.Orderable = false;
            return binder;
        }

        public static ColumnBinder<TModel> Width<TModel>(this ColumnBinder<TModel> binder, string value) where TModel : class
        {
            binder.Column.Width = value;
            return binder;
        }

        /// <summary>
        /// Called with no argument, it clears the priority to null.
        /// </summary>
        public static ColumnBinder<TModel> ColumnResponsiveness<TModel>(this ColumnBinder<TModel> binder,
            int? responsivePriority = null) where TModel : class
        {
            binder.Column.ResponsivePriority = responsivePriority;
            return binder;
        }

        /// <summary>
        /// The ClassName of this object later becomes the class attribute of the column's header
        /// cell.
        /// </summary>
        public static ColumnBinder<TModel> ResponsiveClassName<TModel>(this ColumnBinder<TModel> binder, ResponsiveClassNames className) where TModel : class
        {
            if (className == null)
            {
                throw new System.ArgumentNullException(nameof(className));
            }

            binder.Column.ResponsiveClassName = className;

            return binder;
        }
    }
}
