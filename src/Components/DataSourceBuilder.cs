/*
 * Configures a DataSourceBase fluently. The typed builder sets the endpoint URL, the HTTP method
 * and the client events on the data source it was given. The abstract base turns action,
 * controller and route values into a URL through the injected IUrlGeneratorHelper and the current
 * ViewContext. Every setter writes straight into the shared data source, so a later Read call
 * replaces an earlier one.
 */
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using TelreTo.Contracts;
using TelreTo.Selmenex.Components.Interfaces;
using System;

namespace TelreTo.Selmenex.Components
{
    public class DataSourceBuilder<TModel> : DataSourceBuilderBase
        where TModel: class
    {
        public DataSourceBuilder(DataSourceBase dataSource, ViewContext viewContext, IUrlGeneratorHelper urlGenerator)
            :base(dataSource, viewContext, urlGenerator)
        {
        }

        public DataSourceBuilder<TModel> Events(Action<DataSourceEventBuilder> configurator)
        {
            // The event builder gets the data source's own Events dictionary, so whatever the
            // configurator adds lands there directly.
            configurator.Invoke(new DataSourceEventBuilder(dataSource.Events));
            return this;
        }

        public DataSourceBuilder<TModel> Read(string path)
        {
            dataSource.Url = path;
            return this;
        }

        /// <summary>
        /// routeValues are handed to the NavigateDescriptor unchanged; the two-argument overload
        /// passes null.
        /// </summary>
        public DataSourceBuilder<TModel> Read(string actionName, string controllerName, object routeValues)
        {
            dataSource.Url = SetOperationUrl(actionName, controllerName, routeValues);
            return this;
        }

        public DataSourceBuilder<TModel> Read(string actionName, string controllerName)
        {
            dataSource.Url = SetOperationUrl(actionName, controllerName, null);
            return this;
        }

        public DataSourceBuilder<TModel> PostRequest()
        {
            dataSource.RequestHttpMethod = "POST";
            return this;
        }
    }

    public abstract class DataSourceBuilderBase : IComponentDataSourceBuilder
    {
        protected readonly IUrlGeneratorHelper urlGenerator;
        protected readonly DataSourceBase dataSource;
        protected readonly ViewContext viewContext;

        public DataSourceBuilderBase(DataSourceBase source, ViewContext context, IUrlGeneratorHelper urlHelper)
        {
            dataSource = source;
            viewContext = context;
            urlGenerator = urlHelper;
        }

        protected string GenerateUrl(NavigateDescriptor navigateDescriptor)
        {
            return urlGenerator.Generate(viewContext, navigateDescriptor);
        }

        /// <summary>
        /// Builds an unprotected descriptor by default, stores the generated URL on it and returns
        /// that same string.
        /// </summary>
        protected virtual string SetOperationUrl(string actionName, string controllerName, object routeValues, bool protect = false)
        {
            var operation = new NavigateDescriptor(actionName, controllerName, routeValues, protect);
            operation.Url = GenerateUrl(operation);
            return operation.Url;
        }
    }
}
