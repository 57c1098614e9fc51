/*
 * Fluent builder that fills an AutoCompleteDataSource: Data and EnumList set inline items, the
 * Read overloads set the Url, and the other methods add query-parameter or before-send handlers.
 * The component uses inline data only while Url is empty, so calling any Read overload makes it
 * fetch remotely even if data was set. The generic variant can take the Url from the model
 * property's descriptor attribute.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using TelreTo.Contracts;
using TelreTo.Expressions;
using System.Collections.Generic;

namespace TelreTo.Selmenex.Components.AutoComplete
{
    public class AutoCompleteDataSourceBuilder : DataSourceBuilderBase
    {
        public AutoCompleteDataSourceBuilder(AutoCompleteDataSource dataSource,
            ViewContext viewContext,
            IUrlGeneratorHelper urlGenerator) : base(dataSource, viewContext, urlGenerator)
        {
        }

        public AutoCompleteDataSourceBuilder Data(IEnumerable<IdTextPair> data)
        {
            dataSource.Data = data;
            return this;
        }

        public AutoCompleteDataSourceBuilder Data(IEnumerable<KeyTextPair> data)
        {
            dataSource.Data = data;
            return this;
        }

        public AutoCompleteDataSourceBuilder EnumList<TEnum>(params TEnum[] excludes) where TEnum : struct, System.IConvertible
        {
            dataSource.Data = EnumHelper.GetAsList<TEnum>(false, excludes);
            return this;
        }

        public AutoCompleteDataSourceBuilder Read(string path)
        {
            dataSource.Url = path;
            return this;
        }

        public AutoCompleteDataSourceBuilder Read(string actionName, string controllerName, object routeValues)
        {
            dataSource.Url = SetOperationUrl(actionName, controllerName, routeValues);
            return this;
        }

        public AutoCompleteDataSourceBuilder Read(string actionName, string controllerName)
        {
            dataSource.Url = SetOperationUrl(actionName, controllerName, null);
            return this;
        }

        /// <summary>
        /// The stored source is cast to AutoCompleteDataSource to reach its extra members; with the
        /// default Dictionary, Add throws ArgumentException when the key already exists.
        /// </summary>
        public AutoCompleteDataSourceBuilder QueryParameters(string key, string handler)
        {
            ((AutoCompleteDataSource)dataSource).QueryParameters.Add(key, new ClientHandlerDescriptor
            {
                HandlerName = handler
            });
            return this;
        }

        public AutoCompleteDataSourceBuilder BeforeSendHandler(string handler)
        {
            ((AutoCompleteDataSource)dataSource).BeforeSendHandler = handler;
            return this;
        }
    }

    public class AutoCompleteDataSourceBuilder<TModel> : AutoCompleteDataSourceBuilder
    {
        private readonly PropertyDescriptorAttribute attribute;
        public AutoCompleteDataSourceBuilder(
            AutoCompleteDataSource dataSource,
            ViewContext viewContext,
            IUrlGeneratorHelper urlGenerator,
            PropertyDescriptorAttribute attribute) : base(dataSource, viewContext, urlGenerator)
        {
            this.attribute = attribute;
        }

        /// <summary>
        /// Does nothing when there is no descriptor attribute or its DataSourceUrl is null or
        /// empty, so any Url set earlier stays.
        /// </summary>
        public AutoCompleteDataSourceBuilder<TModel> ReadDataSourceUrl()
        {
            if (attribute != null && !string.IsNullOrEmpty(attribute.DataSourceUrl))
            {
                Read(attribute.DataSourceUrl);
            }
            return this;
        }
    }
}
