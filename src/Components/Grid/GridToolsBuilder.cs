/*
 * Fluent access to an existing GridTools instance. The builder writes into the object it was
 * given, so EnableMultiSelect takes effect on whichever grid holds that same instance.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using TelreTo.Contracts;

namespace TelreTo.Selmenex.Components.Grid
{
    public class GridToolsBuilder<TModel> where TModel : class
    {
        private readonly ViewContext _viewContext;
        private readonly IUrlGeneratorHelper _urlGenerator;
        private readonly GridTools _tools;

        public GridToolsBuilder(GridTools tools, ViewContext viewContext, IUrlGeneratorHelper urlGenerator)
        {
            _tools = tools;
            _viewContext = viewContext;
            _urlGenerator = urlGenerator;
        }

        public GridToolsBuilder<TModel> EnableMultiSelect()
        {
            _tools.EnableMultiSelect = true;

            return this;
        }
    }
}
