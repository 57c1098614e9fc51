/*
 * Fluent configuration for a GridComponent: each method writes one setting onto the component and
 * returns the builder. DataSource, BindableColumns, Events and Tools hand a sub-builder over the
 * matching part of the component to a caller-supplied action and run it at once. FilterPanel
 * builds a separate filter panel component and attaches it to the grid. The ExtraParams overloads
 * need Component.DataSource to exist and throw ArgumentNullException when it is null.
 */
using Microsoft.AspNetCore.Html;
using TelreTo.Selmenex.Components.FilterPanel;
using TelreTo.Selmenex.Components.Grid;
using TelreTo.Selmenex.Components.Types;
using TelreTo.Selmenex.Extensions;
using TelreTo.Expressions;
using System;
using System.Collections.Generic;

namespace TelreTo.Selmenex.Components
{
    public class GridBuilder<TModel> : ComponentBuilderBase<GridComponent<TModel>, GridBuilder<TModel>>
        where TModel: class
    {
        public GridBuilder(GridComponent<TModel> component) 
            : base(component)
        {
        }

        public GridBuilder<TModel> DataSource(Action<GridDataSourceBuilder<TModel>> configurator)
        {
            // The sub-builder shares the component's data source, view context and URL generator,
            // so Read and PostRequest calls inside the action change this grid's data source.
            var builder = new GridDataSourceBuilder<TModel>(Component.DataSource, Component.ViewContext, Component.UrlGenerator);
            configurator.Invoke(builder);
            return this;
        }

        public GridBuilder<TModel> BindableColumns(Action<ColumnBinder<TModel>> bindableColumns)
        {
            // Each call makes a fresh binder, but all binders append to the same Columns list, so
            // calling this twice adds to the existing columns.
            var builder = new ColumnBinder<TModel>(Component);
            bindableColumns.Invoke(builder);
            return this;
        }

        public GridBuilder<TModel> Events(Action<GridEventBuilder> configurator)
        {
            configurator.Invoke(new GridEventBuilder(Component.Events));
            return this;
        }

        public GridBuilder<TModel> Tools(Action<GridToolsBuilder<TModel>> configurator)
        {
            configurator.Invoke(new GridToolsBuilder<TModel>(Component.Tools, Component.ViewContext, Component.UrlGenerator));
            return this;
        }

        public GridBuilder<TModel> FilterPanel(string name, string title, string submitText = "Filtrele", bool isModal = true, params string[] excludeProperties)
        {
            var filterComponentBuilder = new FilterPanelBuilder<TModel>(new FilterPanelComponent<TModel>(Component.ViewContext));

            // BindableGrid receives Component.Name as it is at this point; a grid name set after
            // this call does not reach the panel.
            filterComponentBuilder
                .Name(name)
                .Title(title)
                .SubmitText(submitText)
                .IsModal(isModal)
                .BindableGrid(Component.Name)
                .ExcludeProperties(excludeProperties);

            // assign component to the grid.
            Component.FilterPanel = filterComponentBuilder.Component;

            return this;
        }

        public GridBuilder<TModel> ExtraParams(object values)
        {
            if(Component.DataSource == null)
            {
                throw new ArgumentNullException("Extra parametre için DataSource belirtilmesi gerekmektedir!");
            }
            Component.DataSource.ExtraParams.Merge(values);
            return this;
        }

        public GridBuilder<TModel> ExtraParams(IDictionary<string, object> valuesWithSelector)
        {
            if (Component.DataSource == null)
            {
                throw new ArgumentNullException("Extra parametre için DataSource belirtilmesi gerekmektedir!");
            }
            Component.DataSource.ExtraParams.Merge(valuesWithSelector);
            return this;
        }

        public GridBuilder<TModel> ExtraParams(string key, string handler)
        {
            if (Component.DataSource == null)
            {
                throw new ArgumentNullException("Extra parametre için DataSource belirtilmesi gerekmektedir!");
            }

            // Stores a ClientHandlerDescriptor naming a client handler rather than a plain value.
            // With the Dictionary made by GridDataSource, adding a key that already exists throws
            // ArgumentException.
            Component.DataSource.ExtraParams.Add(key, new ClientHandlerDescriptor
            {
                HandlerName = handler
            });

            return this;
        }

        public GridBuilder<TModel> UseBackgroundNone()
        {
            // Stores a CSS class name rather than a flag.
            Component.BackgroundNone = "background-none";
            return this;
        }

        public GridBuilder<TModel> DisableLengthChange()
        {
            Component.LengthChange = false;
            return this;
        }

        /// <summary>
        /// Turns the global filter on and points it at the container id, which is "globalFilter"
        /// unless another is given.
        /// </summary>
        public GridBuilder<TModel> UseGlobalFilter(string globalContainerId = "globalFilter")
        {
            Component.UseGlobalFilter = true;
            Component.GlobalFilterId = globalContainerId;
            return this;
        }

        public GridBuilder<TModel> PageLength(PageLength length)
        {
            Component.PageLength = length;
            return this;
        }

        public GridBuilder<TModel> EnableCache()
        {
            Component.EnableCache = true;
            return this;
        }

        /// <summary>
        /// Sets the left fixed-column count; FixedRightColumns below sets the right side.
        /// </summary>
        public GridBuilder<TModel> FixedColumns(int value)
        {
            Component.FixedLeftColumns = value;
            return this;
        }

        public GridBuilder<TModel> FixedRightColumns(int value)
        {
            Component.FixedRightColumns = value;
            return this;
        }

        public GridBuilder<TModel> ScrollY(int value)
        {
            Component.ScrollY = value;
            return this;
        }

        public GridBuilder<TModel> Dom(Func<GridComponent<TModel>, string> builder)
        {
            // The function runs immediately against the component as configured so far, and only
            // its string result is kept, so later settings do not change Dom.
            if(builder == null)
                throw new ArgumentNullException(nameof(builder));

            Component.Dom = builder.Invoke(Component);
            return this;
        }

        public GridBuilder<TModel> TableClasses(string classes)
        {
            Component.TableClasses = classes;
            return this;
        }

        public GridBuilder<TModel> ShowButtons(bool value)
        {
            Component.ShowButtons = value;
            return this;
        }

        /// <summary>
        /// Replaces any earlier button list rather than adding to it.
        /// </summary>
        public GridBuilder<TModel> Buttons(params string[] btns)
        {
            Component.Buttons = btns;
            return this;
        }
    }
}
