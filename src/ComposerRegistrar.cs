/*
 * Registers model-to-composer mappings. Each CreateMap adds the composer as the scoped
 * IModelComposer for that model, which ModelComposerHelper resolves per request.
 */
using Microsoft.Extensions.DependencyInjection;

namespace TelreTo.Selmenex
{
    public class ComposerRegistrar
    {
        private readonly IServiceCollection _services;

        public ComposerRegistrar(IServiceCollection services)
        {
            _services = services;
        }

        public void CreateMap<TModel, TComposer>()
            where TComposer : ModelComposerBase<TModel>
        {
            _services.AddScoped<IModelComposer<TModel>, TComposer>();
        }
    }
}
