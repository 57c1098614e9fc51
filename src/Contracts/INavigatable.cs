using Microsoft.AspNetCore.Routing;

namespace TelreTo.Contracts
{
    /// <summary>
    /// A link target: a raw URL, a named route, or an action and controller, with route values.
    /// </summary>
    public interface INavigatable
    {
        string ActionName { get; set; }

        string ControllerName { get; set; }

        string RouteName { get; set; }

        string Url { get; set; }

        /// <summary>
        /// Never null, so callers can clear and merge values without a check.
        /// </summary>
        RouteValueDictionary RouteValues { get; }
    }
}
