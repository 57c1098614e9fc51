/*
 * Lists the three kinds of source a component can draw its data from.
 */
namespace TelreTo.Selmenex.Components
{
    public enum DataSourceType 
    {
        Ajax,
        Server,
        WebApi
    }
}
