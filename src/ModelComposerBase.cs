/*
 * The base class a composer must derive from for CreateMap to register it.
 */
namespace TelreTo.Selmenex
{
    public abstract class ModelComposerBase<TModel> : IModelComposer<TModel>
    {
        public abstract void Invoke(TModel model);
    }
}
