/*
 * Shared state of a component's data source: request method, endpoint URL, page total, in-memory
 * data, source type and client event handlers, plus the metadata provider and JSON serializer that
 * subclasses use.
 */
using Microsoft.AspNetCore.Mvc.ModelBinding;
using TelreTo.Expressions;
using System.Collections;
using System.Collections.Generic;

namespace TelreTo.Selmenex.Components
{
    public abstract class DataSourceBase
    {
        protected IModelMetadataProvider MetaDataProvider { get; private set; }
        protected IJsonSerializer JsonSerializer { get; private set; }
        // http methods GET POST
        public string RequestHttpMethod { get; set; } = "GET";
        // endpoint url
        public string Url { get; set; }
        // MetaData
        public string Metadata { get; set; }
        // calculated totalPages
        public int TotalPage { get; set; }
        // datasource
        public IEnumerable Data { get; set; }
        // DataSource type (ajax, html,...)
        public DataSourceType SourceType { get; set; }
        // Client events
        public IDictionary<string, object> Events { get; set; }

        /// <summary>
        /// Defaults to an Ajax source using GET with an empty Events dictionary; the provider and
        /// serializer can be set only here.
        /// </summary>
        public DataSourceBase(IModelMetadataProvider modelMetaDataProvider, IJsonSerializer jsonSerializer)
        {
            MetaDataProvider = modelMetaDataProvider;
            JsonSerializer = jsonSerializer;
            SourceType = DataSourceType.Ajax;
            Events = new Dictionary<string, object>();
        }
    }
}
