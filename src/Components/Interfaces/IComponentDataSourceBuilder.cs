namespace TelreTo.Selmenex.Components.Interfaces
{
    /// <summary>
    /// Marks the builders that configure a component's data source.
    /// </summary>
    public interface IComponentDataSourceBuilder
    {
    }
}
