using Microsoft.AspNetCore.Routing;

namespace TelreTo.Contracts
{
    /// <summary>
    /// An action and controller with route values; Protect asks the URL generator to send the
    /// route values as one protected value.
    /// </summary>
    public class NavigateDescriptor : INavigatable
    {
        public NavigateDescriptor(string actionName = null, string controllerName = null, object routeValues = null, bool protect = false)
        {
            ActionName = actionName;
            ControllerName = controllerName;
            RouteValues = new RouteValueDictionary(routeValues);
            Protect = protect;
        }

        public string ActionName { get; set; }

        public string ControllerName { get; set; }

        public string RouteName { get; set; }

        public string Url { get; set; }

        public RouteValueDictionary RouteValues { get; }

        public bool Protect { get; }
    }
}
