/*
 * Holds the grid component that column binders add to, and resolves ModelExpressionProvider from
 * that component's ViewContext services on each access, yielding null when no component is set.
 */
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using TelreTo.Selmenex.Components.Grid;
using TelreTo.Selmenex.Extensions;

namespace TelreTo.Selmenex.Components
{
    public class ColumnBinderBase<TModel>
        where TModel : class
    {
        protected ModelExpressionProvider ModelExpressionProvider => Component?.ViewContext.GetService<ModelExpressionProvider>();

        public GridComponent<TModel> Component { get; }

        public ColumnBinderBase(GridComponent<TModel> component)
        {
            Component = component;
        }
    }
}
