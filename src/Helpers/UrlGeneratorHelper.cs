/*
 * Builds URLs from link descriptors with an IUrlHelper obtained from the factory for the given
 * action context on each call. Generate checks the descriptor's fields in a fixed order and stops
 * at the first that applies; the string overload and GenerateFullUrl take a path directly.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Routing;
using TelreTo.Contracts;
using TelreTo.Selmenex.Extensions;

namespace TelreTo.Selmenex.Helpers
{
    public class UrlGeneratorHelper : IUrlGeneratorHelper
    {
        private readonly IUrlHelperFactory _urlHelperFactory;

        public UrlGeneratorHelper(IUrlHelperFactory urlHelperFactory)
        {
            _urlHelperFactory = urlHelperFactory;
        }

        /// <summary>
        /// A URL wins, then a route name, then action and controller; a protected descriptor
        /// sends its route values as one protected value.
        /// </summary>
        public string Generate(ActionContext context, INavigatable navigateDescriptor, bool isRawProtectedUrl = false)
        {
            var urlHelper = _urlHelperFactory.GetUrlHelper(context);
            if (navigateDescriptor.Url.HasValue())
            {
                // Content turns a leading ~ into the app's base path and returns any other string
                // unchanged.
                return urlHelper.Content(navigateDescriptor.Url);
            }

            if (navigateDescriptor.RouteName.HasValue())
            {
                return urlHelper.RouteUrl(navigateDescriptor.RouteName, navigateDescriptor.RouteValues);
            }

            // Only the concrete NavigateDescriptor carries Protect, so any other INavigatable
            // falls through to the plain Action call; isRawProtectedUrl picks which of the two
            // protected forms is built.
            if (navigateDescriptor is NavigateDescriptor descriptor && descriptor.Protect)
            {
                return isRawProtectedUrl
                    ? urlHelper.CreateProtectedUrlRaw(context, navigateDescriptor)
                    : urlHelper.CreateProtectedUrl(context, navigateDescriptor);
            }

            // For example, action Save, controller Files and route values {id = 5} give the URL
            // routing matches for that action, with id as a path segment or as a query string
            // value.
            return urlHelper.Action(navigateDescriptor.ActionName, navigateDescriptor.ControllerName, navigateDescriptor.RouteValues);
        }

        public string Generate(ActionContext context, string url)
        {
            return _urlHelperFactory.GetUrlHelper(context).Content(url);
        }

        public string GenerateFullUrl(ActionContext context, string path)
        {
            return _urlHelperFactory.GetUrlHelper(context).BaseUrl(context, true, path);
        }
    }
}
