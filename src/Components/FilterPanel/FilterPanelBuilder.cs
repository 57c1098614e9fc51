/*
 * Fluent configuration for a filter panel. Each method stores one setting on the wrapped component
 * and returns the builder so calls chain. The component reads these settings when it writes its
 * script.
 */
using System.Linq;

namespace TelreTo.Selmenex.Components.FilterPanel
{
    public class FilterPanelBuilder<TModel> : ComponentBuilderBase<FilterPanelComponent<TModel>, FilterPanelBuilder<TModel>> where TModel: class
    {
        public FilterPanelBuilder(FilterPanelComponent<TModel> component) : base(component)
        {
        }

        public FilterPanelBuilder<TModel> Title(string value)
        {
            Component.Title = value;

            return this;
        }

        public FilterPanelBuilder<TModel> IsGlobal(bool value) 
        {
            Component.IsGlobal = value;

            return this;
        }

        public FilterPanelBuilder<TModel> IsModal(bool value)
        {
            Component.IsModal = value;

            return this;
        }

        public FilterPanelBuilder<TModel> BindableGrid(string value) 
        {
            Component.BindableGrid = value;

            return this;
        }

        public FilterPanelBuilder<TModel> SubmitText(string value) 
        {
            Component.SubmitText = value;

            return this;
        }

        public FilterPanelBuilder<TModel> ExistFilter(string value) 
        {
            Component.ExistFilter = value;

            return this;
        }

        /// <summary>
        /// An empty call keeps the defaults ID, Id and Active. A non-empty list replaces them
        /// rather than adding to them, so ExcludeProperties("Name") stops excluding Id. A null
        /// array makes Any throw ArgumentNullException.
        /// </summary>
        public FilterPanelBuilder<TModel> ExcludeProperties(params string[] value) 
        {
            if (value.Any()) 
            {
                Component.ExcludeProperties = value;
            }

            return this;
        }
    }
}
