/*
 * Grid-specific data source that adds paging fields, a model descriptor and extra request
 * parameters to the shared base state.
 */
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.Rendering;
using TelreTo.Expressions;
using System;
using System.Collections;
using System.Collections.Generic;

namespace TelreTo.Selmenex.Components
{
    public class GridDataSource : DataSourceBase
    {
        // grid components
        public int Page { get; set; }
        public int Total { get; set; }
        public int PageSize { get; set; }
        // full json model
        public ModelDescriptor Model { get; set; }
        // extra params
        public IDictionary<string, object> ExtraParams { get; set; }

        public GridDataSource(IModelMetadataProvider modelMetaDataProvider, IJsonSerializer jsonSerializer) 
            : base(modelMetaDataProvider, jsonSerializer)
        {
            // ExtraParams starts empty so that GridBuilder's merges and adds have a dictionary to
            // write into.
            ExtraParams = new Dictionary<string, object>();
        }

        /// <summary>
        /// Replaces Model with a descriptor of the given type, built from the base class's metadata
        /// provider and serializer.
        /// </summary>
        public void ModelType(Type modelType)
        {
            Model = new ModelDescriptor(modelType, MetaDataProvider, JsonSerializer);
        }
    }
}
