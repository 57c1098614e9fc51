/*
 * Builds links that carry route values in protected form. The values are flattened into a query
 * string, protected through the request's IDataProtectorProvider, URL-encoded, and placed in
 * either an 'id' route value or a configured query-string key. The protector and options come from
 * the ActionContext's request services on each call. BaseUrl separately builds a root from the
 * request scheme, host and content root.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using TelreTo.Contracts;
using System;
using System.Collections.Specialized;
using System.Net;

namespace TelreTo.Selmenex.Extensions
{
    public static class UrlGeneratorExtensions
    {
        private static IDataProtectorProvider GetProtector(ActionContext context)
        {
           return context.HttpContext.RequestServices.GetService<IDataProtectorProvider>();
        }

        private static IOptions<TelreToSelmenexOptions> GetOptions(ActionContext context)
        {
            return context.HttpContext.RequestServices.GetService<IOptions<TelreToSelmenexOptions>>();
        }

        public static string CreateProtectedUrl(this IUrlHelper urlHelper, ActionContext context, INavigatable navigate)
        {
            var queryString = new NameValueCollection();
            // Null values are dropped, so route values {a = 1, b = null} protect only the pair
            // a=1.
            foreach (var item in navigate.RouteValues)
            {
                if (item.Value != null)
                    queryString.Add(item.Key, item.Value.ToString());
            }

            var encryptedValue = WebUtility.UrlEncode(GetProtector(context).Protect(queryString.ToQueryString()));

            // The protected value goes in as the 'id' route value, so routing decides whether it
            // ends up in the path or the query.
            return urlHelper.Action(navigate.ActionName, 
                                    navigate.ControllerName,
                                    new { id = encryptedValue});
        }

        public static string CreateProtectedUrlRaw(this IUrlHelper urlHelper, ActionContext context, INavigatable navigate)
        {
            var queryString = new NameValueCollection();

            foreach (var item in navigate.RouteValues)
            {
                if (item.Value != null)
                    queryString.Add(item.Key, item.Value.ToString());
            }

            // If options are missing, the key is null and the URL reads
            // '/Controller/Action?=value'. The path is assembled by hand, so it bypasses routing
            // and any base path.
            var optionKey =  GetOptions(context)?.Value?.ProtectedQueryStringKey;

            var encryptedValue = WebUtility.UrlEncode(GetProtector(context).Protect(queryString.ToQueryString()));
            return "/" + navigate.ControllerName + "/" + navigate.ActionName + "?" + optionKey + "=" + encryptedValue;
        }

        /// <summary>
        /// Protects the given query string exactly as passed, without filtering.
        /// </summary>
        public static string CreateProtectedUrlRaw(this IUrlHelper urlHelper, ActionContext context, INavigatable navigate, string queryString)
        {
            var optionKey =  GetOptions(context)?.Value?.ProtectedQueryStringKey;

            var encryptedValue = WebUtility.UrlEncode(GetProtector(context).Protect(queryString));
            return "/" + navigate.ControllerName + "/" + navigate.ActionName + "?" + optionKey + "=" + encryptedValue;
        }

        public static string BaseUrl(this IUrlHelper urlHelper, ActionContext context, bool scheme = true, string path = "")
        {
            var fullPathWithoutScheme = "{0}{1}/{2}";
            var fullPath = "{0}://{1}{2}/{3}";
            if (!scheme)
                return string.Format(fullPathWithoutScheme, context.HttpContext.Request.Host, urlHelper.Content("~"), path);
            return string.Format(fullPath, context.HttpContext.Request.Scheme, context.HttpContext.Request.Host, urlHelper.Content("~") , path);
        }
    }
}
