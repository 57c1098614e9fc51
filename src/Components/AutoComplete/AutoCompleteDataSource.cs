/*
 * Holds the autocomplete data-source options on top of the shared base: cache and delay values, a
 * before-send handler name and named query-parameter handlers. The dictionary starts empty so that
 * builders can add to it at once.
 */
using Microsoft.AspNetCore.Mvc.ModelBinding;
using TelreTo.Expressions;
using System.Collections.Generic;

namespace TelreTo.Selmenex.Components.AutoComplete
{
    public class AutoCompleteDataSource : DataSourceBase
    {
        public bool? Cache { get; set; }

        public int? Delay { get; set; }

        public string BeforeSendHandler { get; set; }

        public IDictionary<string, ClientHandlerDescriptor> QueryParameters { get; set; }

        public AutoCompleteDataSource(IModelMetadataProvider modelMetaDataProvider,
            IJsonSerializer jsonSerializer) : base(modelMetaDataProvider, jsonSerializer)
        {
            QueryParameters = new Dictionary<string, ClientHandlerDescriptor>();
        }
    }
}
