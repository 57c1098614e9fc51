/*
 * Applies a single action to a model of type TModel and returns nothing.
 */
namespace TelreTo.Selmenex
{
    public interface IModelComposer<TModel>
    {
        void Invoke(TModel model);
    }
}
