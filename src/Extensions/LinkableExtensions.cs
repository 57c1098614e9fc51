/*
 * Extension methods that set and read the navigation fields of an INavigatable and turn it into a
 * URL. A descriptor can point somewhere in three ways: an action and controller pair, a named
 * route with its values, or a literal URL. The route setters replace the stored route values
 * completely, but only when values are passed; passing null keeps the earlier ones. HasValue tells
 * whether any of the three ways is filled in. CreateUrl passes the descriptor to an
 * IUrlGeneratorHelper taken from the current request's services.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using TelreTo.Contracts;
using System.Collections.Generic;

namespace TelreTo.Selmenex.Extensions
{
    public static class LinkableExtensions
    {
        /// <summary>
        /// The helper is resolved again on every call from the request's scoped services, and
        /// GetRequiredService throws if none is registered.
        /// </summary>
        private static IUrlGeneratorHelper GetUrlGenerator(ViewContext context)
        {
            return context.HttpContext.RequestServices.GetRequiredService<IUrlGeneratorHelper>();
        }

        /// <summary>
        /// Sets the action and controller first, then the route values, with the same null rule as
        /// SetRouteValues.
        /// </summary>
        private static void SetAction(INavigatable navigatable,
            string actionName, string controllerName, RouteValueDictionary routeValues)
        {
            navigatable.ActionName = actionName;
            navigatable.ControllerName = controllerName;

            SetRouteValues(navigatable, routeValues);
        }

        /// <summary>
        /// When values is null the existing route values stay as they are. Otherwise old entries
        /// are cleared first, so no key from an earlier route survives next to the new ones.
        /// </summary>
        private static void SetRouteValues(this INavigatable navigatable, object values)
        {
            if (!(values is null))
            {
                navigatable.RouteValues.Clear();
                navigatable.RouteValues.Merge(values);
            }
        }

        /// <summary>
        /// A RouteValueDictionary passed to Route binds to this overload, because
        /// IDictionary&lt;string, object&gt; is more specific than object.
        /// </summary>
        private static void SetRouteValues(this INavigatable navigatable, IDictionary<string, object> values)
        {
            if (!(values is null))
            {
                navigatable.RouteValues.Clear();
                navigatable.RouteValues.Merge(values);
            }
        }

        public static string CreateUrl(this INavigatable navigatable, ViewContext viewContext)
        {
            var urlHelper = GetUrlGenerator(viewContext);
            // A protected descriptor gets the routed protected URL, not the raw query-string form.
            return urlHelper.Generate(viewContext, navigatable, isRawProtectedUrl: false);
        }

        public static void Url(this INavigatable navigatable, string value)
        {
            navigatable.Url = value;
        }

        public static void Route(this INavigatable navigatable,
            string routeName, object routeValues)
        {
            // The route name is set even when routeValues is null, and in that case the earlier
            // values stay in place.
            navigatable.RouteName = routeName;
            navigatable.SetRouteValues(routeValues);
        }

        public static void Route(this INavigatable navigatable,
            string routeName, RouteValueDictionary routeValues)
        {
            navigatable.RouteName = routeName;
            navigatable.SetRouteValues(routeValues);
        }

        /// <summary>
        /// An action counts only together with a controller, and empty strings count as missing.
        /// For example, ActionName "Index" with no controller, route or URL gives false.
        /// </summary>
        public static bool HasValue(this INavigatable navigatable)
        {
            return (navigatable.ActionName.HasValue()
                    && navigatable.ControllerName.HasValue()) ||
                    navigatable.RouteName.HasValue() ||
                    navigatable.Url.HasValue();
        }
    }
}
