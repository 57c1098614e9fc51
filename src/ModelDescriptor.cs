/*
 * Describes a model type's properties for client-side forms. The constructor asks the MVC metadata
 * provider for the type's metadata and maps each property to a ModelFieldDescriptor carrying its
 * name, type and editability. ModelFieldDescriptor is the plain record each entry uses.
 */
using Microsoft.AspNetCore.Mvc.ModelBinding;
using TelreTo.Expressions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TelreTo.Selmenex
{
    public class ModelDescriptor : JsonObject
    {
        private readonly IJsonSerializer _jsonSerializer;

        public IList<ModelFieldDescriptor> Fields { get; set; }

        public ModelDescriptor(Type modelType,
                               IModelMetadataProvider modelMetadataProvider,
                               IJsonSerializer jsonSerializer)
        {
            _jsonSerializer = jsonSerializer;
            // The field list is built once, at construction, from the type-level metadata.
            var modelMetadata = modelMetadataProvider.GetMetadataForType(modelType);
            Fields = Translate(modelMetadata);
        }

        /// <summary>
        /// Produces one descriptor per property, in the order the provider lists them. DefaultValue
        /// and IsNullable stay at their defaults, null and false.
        /// </summary>
        private IList<ModelFieldDescriptor> Translate(ModelMetadata metadata)
        {
            var properties = metadata.Properties;
            return properties.Select(p =>
            {
                return new ModelFieldDescriptor
                {
                    Member = p.PropertyName,
                    MemberType = p.ModelType,
                    IsEditable = !p.IsReadOnly
                };
            })
            .ToList();
        }

        protected override void Serialize(IDictionary<string, object> value)
        {
            value.Add(nameof(Fields), Fields);
        }
    }

    public class ModelFieldDescriptor
    {
        public Type MemberType { get; set; }
        
        public string Member { get; set; }

        public object DefaultValue { get; set; }

        public bool IsNullable { get; set; }

        public bool IsEditable { get; set; }
    }
}
