/*
 * Renders an autocomplete as an HTML select and turns its options into a settings dictionary for a
 * client-side script. Builders fill the public properties. At render time WriteHtml writes the
 * select with its multiple, disabled and validation attributes, and WriteInitializationScript
 * serializes the settings into an initialization call. The data source decides whether items
 * travel inline as data or through an ajax descriptor. The generic subclass takes its name,
 * initial value, type metadata and descriptor attribute from a model explorer; the binding
 * subclass writes no script and puts the serialized settings into a data-bind attribute instead.
 */
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.ModelBinding.Metadata;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using TelreTo.Contracts;
using TelreTo.Selmenex.Attributes;
using TelreTo.Selmenex.Components.Extensions;
using TelreTo.Selmenex.Extensions;
using TelreTo.Expressions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Reflection;

namespace TelreTo.Selmenex.Components.AutoComplete
{
    public class AutoCompleteComponent : ComponentBase
    {
        /// <summary>
        /// Created in the constructor; the setter is private, so builders configure this same
        /// instance rather than replace it.
        /// </summary>
        public AutoCompleteDataSource DataSource { get; private set; }

        public bool Multiple { get; set; }

        public bool? AllowClear { get; set; }

        /// <summary>
        /// Only an explicit false disables the select; null leaves it enabled and adds no
        /// attribute.
        /// </summary>
        public bool? Enable { get; set; }

        public string Filter { get; set; }

        public double? Height { get; set; }

        public bool? IgnoreCase { get; set; }

        /// <summary>
        /// Feeds minimumInputLength (0 when unset) and, when set, a separate minLength setting.
        /// </summary>
        public double? MinLength { get; set; }

        /// <summary>
        /// Defaults to 500, so a delay setting is sent unless a caller sets this to null.
        /// </summary>
        public double? Delay { get; set; } = 500;

        public string Placeholder { get; set; }

        public string Separator { get; set; }

        public string ResultTemplate { get; set; }

        public string TemplateSelection { get; set; }

        public bool EnableTags { get; set; }

        public string Width { get; set; } = "100%";

        public object InitialValues { get; set; }

        public bool DisableMinLength { get; set; }

        public int? MaximumSelectionLength { get; set; }

        public string CascadeFrom { get; set; }

        public string ContainerId { get; set; }

        public bool AllowCache { get; set; }

        public AutoCompleteComponent(ViewContext viewContext) : base("AutoComplete", viewContext)
        {
            DataSource = new AutoCompleteDataSource(ModelMetadataProvider, JsonSerializer);
        }

        /// <summary>
        /// Returns the ErrorMessage of a Required attribute on the property, else that of a
        /// RequiredArray attribute, else an empty string; a found attribute's message can itself be
        /// null when none was given.
        /// </summary>
        private static string CheckRequiredAttributeMessage(PropertyInfo propInfo)
        {
            var requiredAttribute = propInfo.GetCustomAttribute<RequiredAttribute>();
            if (requiredAttribute != null)
            {
                return requiredAttribute.ErrorMessage;
            }

            var requiredArrayAttribute = propInfo.GetCustomAttribute<RequiredArrayAttribute>();
            if (requiredArrayAttribute != null)
            {
                return requiredArrayAttribute.ErrorMessage;
            }

            return string.Empty;
        }

        protected void WriteAutoCompleteHtml(TextWriter writer)
        {
            if (Multiple)
            {
                HtmlAttributes.Add("multiple", "multiple");
            }

            if (Enable.HasValue)
            {
                if (!Enable.Value)
                    HtmlAttributes.Add("disabled", "disabled");
            }

            // Validation attributes go into HtmlAttributes before the tag is created so that they
            // end up on the select.
            AddValidationAttributes();
            var tag = HtmlGenerator.CreateTag("select", ViewContext, Id, Name, HtmlAttributes, TagRenderMode.Normal);
            // A single select gets one empty option, since a browser otherwise shows its first
            // real option as selected; a multi-select can have no selection and needs none.
            if (Multiple == false)
            {
                var option = new TagBuilder("option");
                tag.InnerHtml.AppendHtml(option);
            }

            tag.WriteTo(writer, HtmlEncoder);
        }

        protected override void WriteHtml(TextWriter writer)
        {
            // The select is written before the base output, so anything the base class writes
            // follows it.
            WriteAutoCompleteHtml(writer);
            base.WriteHtml(writer);
        }

        public override void WriteInitializationScript(TextWriter writer)
        {
            var settings = SerializeSettings();
            writer.Write(ScriptInitializer.Initialize(Selector, ComponentSelector, settings));
        }

        protected override Dictionary<string, object> SerializeSettings()
        {
            var settings = base.SerializeSettings();
            // For a dotted name the Id is sent instead: Name "Address.City" sends the Id, while
            // "City" is sent as is.
            var name = Name.IndexOf('.') > -1 ? Id : Name;
            settings.Add("name", name);
            settings.Add("width", Width);
            // Example: MinLength 3 gives minimumInputLength 3, unset gives 0, and DisableMinLength
            // gives 0 whatever MinLength holds.
            var minLength = MinLength.HasValue ? MinLength.Value : 0;
            if (DisableMinLength)
                minLength = 0;

            settings.Add("minimumInputLength", minLength);
            // Falls back to a fixed default text when no placeholder is set.
            settings.Add("placeholder", Placeholder ?? "Seçiniz");

            // Inline data is used only when Data is set and Url is empty. Any Url, or no Data at
            // all, leads to the ajax branch, so a Url wins over Data.
            if (DataSource.Data != null && string.IsNullOrEmpty(DataSource.Url))
            {
                if (!string.IsNullOrEmpty(DataSource.Metadata))
                {
                    // The type name stored by the generic constructor is added to the data
                    // source's QueryParameters as a metadata handler descriptor.
                    DataSource.QueryParameters.Add("metadata", new ClientHandlerDescriptor
                    {
                        HandlerName = DataSource.Metadata
                    });
                }

                settings.Add("data", DataSource.Data);
            }
            else
            {
                // The ajax value is the string the data source builds from the component name,
                // cascade source, before-send handler and cache flag, wrapped in a serializer
                // descriptor keyed "ajax".
                settings.Add("ajax", new SerializerDescriptor
                {
                    Key = "ajax",
                    Value = DataSource.Stringfy(Name, JsonSerializer, CascadeFrom, DataSource.BeforeSendHandler, AllowCache)
                });
            }

            // isArray is sent in every case and always equals Multiple.
            if (Multiple)
            {
                settings.Add("isArray", true);
            }
            else
            {
                settings.Add("isArray", false);
            }

            if (Delay.HasValue)
            {
                settings.Add("delay", Delay);
            }

            if (StringExtensions.HasValue(Filter))
            {
                settings.Add("filter", Filter);
            }

            if (Height.HasValue)
            {
                settings.Add("height", Height);
            }

            if (IgnoreCase.HasValue)
            {
                settings.Add("ignoreCase", IgnoreCase);
            }

            // Sent in addition to minimumInputLength, and DisableMinLength does not affect it.
            if (MinLength.HasValue)
            {
                settings.Add("minLength", MinLength);
            }

            if (StringExtensions.HasValue(Separator))
            {
                settings.Add("separator", Separator);
            }

            if (StringExtensions.HasValue(ResultTemplate))
            {
                settings.Add("templateResult", new ClientHandlerDescriptor
                {
                    HandlerName = ResultTemplate
                });
            }

            if (StringExtensions.HasValue(TemplateSelection))
            {
                settings.Add("templateSelection", new ClientHandlerDescriptor
                {
                    HandlerName = TemplateSelection
                });
            }

            if (MaximumSelectionLength.HasValue)
            {
                settings.Add("maximumSelectionLength", MaximumSelectionLength);
            }

            if (EnableTags)
            {
                // Only true is ever sent; false sends no tags setting.
                settings.Add("tags", EnableTags);
            }

            if (AllowClear.HasValue)
            {
                settings.Add("allowClear", AllowClear.Value);
            }

            if (StringExtensions.HasValue(ContainerId))
            {
                settings.Add("containerId", ContainerId);
            }

            // Initial values are always sent as a list of strings. A single value, a string too,
            // becomes a one-item list, and null items are dropped.
            if (InitialValues != null)
            {
                var list = new List<string>();
                // Example: an int array {1, 2} gives ["1", "2"], and a single enum value gives its
                // ToString text.
                if (InitialValues is IEnumerable enumerable && !(InitialValues is string))
                {
                    foreach (var item in enumerable)
                    {
                        if (item != null)
                            list.Add(item.ToString());
                    }
                }
                else
                {
                    list.Add(InitialValues.ToString());
                }

                settings.Add("initialValues", list);
            }

            return settings;
        }
    }

    public class AutoCompleteComponent<TModel> : AutoCompleteComponent
    {
        public PropertyDescriptorAttribute PropertyDescriptorAttribute { get; }

        /// <summary>
        /// Chains to the four-argument constructor first, so name, value and metadata are set
        /// before containerId is checked; a null or empty containerId throws ArgumentNullException.
        /// </summary>
        public AutoCompleteComponent(
            string containerId,
            ViewContext viewContext,
            ModelExplorer modelExplorer,
            string name,
            object value) : this(viewContext, modelExplorer, name, value)
        {
            if (string.IsNullOrEmpty(containerId))
            {
                throw new ArgumentNullException(nameof(containerId));
            }

            if (modelExplorer.Metadata is DefaultModelMetadata metaData)
            {
                var attributes = metaData.Attributes.Attributes;
                PropertyDescriptorAttribute = attributes.OfType<PropertyDescriptorAttribute>().FirstOrDefault();
            }

            ContainerId = containerId;
        }

        /// <summary>
        /// modelExplorer must not be null, since its Metadata and ModelType are read directly; the
        /// factory lambda returns this same explorer on every call.
        /// </summary>
        public AutoCompleteComponent(
            ViewContext viewContext,
            ModelExplorer modelExplorer,
            string name,
            object value) : base(viewContext)
        {
            Name = name;
            ModelExplorerFactory = () => modelExplorer;
            InitialValues = value;
            if (modelExplorer.Metadata is DefaultModelMetadata metaData)
            {
                var attributes = metaData.Attributes.Attributes;
                PropertyDescriptorAttribute = attributes.OfType<PropertyDescriptorAttribute>().FirstOrDefault();
            }

            // For arrays Metadata is the item type's full name, otherwise the model type's: int[]
            // gives "System.Int32", while List<int> gives the list's own generic type name because
            // a list is not an array.
            if (modelExplorer.ModelType.IsArray)
            {
                DataSource.Metadata = modelExplorer.ModelType.GetElementType().FullName;
            }
            else
            {
                DataSource.Metadata = modelExplorer.ModelType.FullName;
            }
        }
    }

    public class AutoCompleteBindingComponent<TModel> : AutoCompleteComponent<TModel>
    {
        public AutoCompleteBindingComponent(
            ViewContext viewContext,
            ModelExplorer modelExplorer,
            string name,
            object value) : base(viewContext, modelExplorer, name, value)
        {
        }

        public AutoCompleteBindingComponent(
            string containerId,
            ViewContext viewContext,
            ModelExplorer modelExplorer,
            string name,
            object value) : base(containerId, viewContext, modelExplorer, name, value)
        {
        }

        /// <summary>
        /// Writes nothing, because the binding variant carries its settings in the data-bind
        /// attribute set by WriteHtml.
        /// </summary>
        public override void WriteInitializationScript(TextWriter writer)
        {
        }

        /// <summary>
        /// Builds a data-bind value of the form "selmenexValue: &lt;camel-cased name&gt;,
        /// selmenex&lt;ComponentName&gt;: &lt;serialized settings&gt;" and writes only the select;
        /// unlike the parent, it does not call base.WriteHtml.
        /// </summary>
        protected override void WriteHtml(TextWriter writer)
        {
            var selmenexValue = Name.ToCamelCase();
            var selmenexSettings = SerializeSettings();
            var serializedSettings = ScriptInitializer.Serialize(selmenexSettings);
            var builder = new System.Text.StringBuilder();
            builder.Append("selmenexValue: " + selmenexValue);
            builder.Append(", selmenex" + ComponentName + ": " + serializedSettings);
            // Replaces a "data-bind" the caller gave or an earlier rendering set.
            HtmlAttributes["data-bind"] = builder;
            WriteAutoCompleteHtml(writer);
        }
    }
}
