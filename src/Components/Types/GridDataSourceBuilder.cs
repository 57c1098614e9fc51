/*
 * Chooses how a grid loads its data. Ajax and WebApi each record the source type on the shared
 * data source and return a DataSourceBuilder over the same data source, view context and URL
 * generator for further setup.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using TelreTo.Contracts;
using TelreTo.Expressions;
using System.Linq.Expressions;

namespace TelreTo.Selmenex.Components.Types
{
    public class GridDataSourceBuilder<TModel> : DataSourceBuilderBase where TModel : class
    {
        public GridDataSourceBuilder(GridDataSource dataSource,
            ViewContext viewContext,
            IUrlGeneratorHelper urlGenerator)
            : base(dataSource, viewContext, urlGenerator) { }

        public DataSourceBuilder<TModel> Ajax()
        {
            dataSource.SourceType = DataSourceType.Ajax;
            return new DataSourceBuilder<TModel>(dataSource, viewContext, urlGenerator);
        }

        public DataSourceBuilder<TModel> WebApi()
        {
            dataSource.SourceType = DataSourceType.WebApi;
            return new DataSourceBuilder<TModel>(dataSource, viewContext, urlGenerator);
        }
    }
}
