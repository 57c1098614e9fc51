/*
 * Fluent builder that fills an upload component's asynchronous settings. Save and Remove set
 * routes by route name and values on the settings' Save and Remove targets. SaveUrl and RemoveUrl
 * set literal addresses instead. Every method mutates the shared settings object and returns the
 * same builder so calls can be chained.
 */
using Microsoft.AspNetCore.Routing;
using TelreTo.Selmenex.Extensions;

namespace TelreTo.Selmenex.Components.Upload
{
    public class UploadAsyncSettingsBuilder
    {
        protected UploadAsyncSettings Container { get; private set; }

        public UploadAsyncSettingsBuilder(UploadAsyncSettings container)
        {
            Container = container;
        }

        public UploadAsyncSettingsBuilder Save(string routeName, RouteValueDictionary routeValues)
        {
            Container.Save.Route(routeName, routeValues);
            return this;
        }

        public UploadAsyncSettingsBuilder Save(string routeName, object routeValues)
        {
            Container.Save.Route(routeName, routeValues);
            return this;
        }

        public UploadAsyncSettingsBuilder Remove(string routeName, RouteValueDictionary routeValues)
        {
            Container.Remove.Route(routeName, routeValues);
            return this;
        }

        public UploadAsyncSettingsBuilder Remove(string routeName, object routeValues)
        {
            Container.Remove.Route(routeName, routeValues);
            return this;
        }

        /// <summary>
        /// Stores the flag as given; this builder applies no default of its own.
        /// </summary>
        public UploadAsyncSettingsBuilder AutoUpload(bool value)
        {
            Container.AutoUpload = value;
            return this;
        }

        public UploadAsyncSettingsBuilder RemoveUrl(string value)
        {
            Container.RemoveUrl = value;
            return this;
        }

        public UploadAsyncSettingsBuilder SaveUrl(string value)
        {
            Container.SaveUrl = value;
            return this;
        }
    }
}
