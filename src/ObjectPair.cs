/*
 * Pairs a type's full name with an instance. Its dictionary form carries only the name, under the
 * key "TypeFullName", and only when that name has a value.
 */
using Newtonsoft.Json;
using TelreTo.Selmenex.Extensions;
using System.Collections.Generic;

namespace TelreTo.Selmenex
{
    public class ObjectPair : JsonObject
    {
        public string TypeFullName { get; set; }

        public object Instance { get; set; }

        protected override void Serialize(IDictionary<string, object> value)
        {
            if (TypeFullName.HasValue())
            {
                value.Add(nameof(TypeFullName), TypeFullName);
            }
        }
    }
}
