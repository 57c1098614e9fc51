/*
 * Extends MVC's DefaultHtmlGenerator with factories for typed inputs and plain tags. Each typed
 * input factory goes through CreateInput. CreateInput builds the element with CreateTag, sets its
 * type and formatted value, and merges client validation attributes from GetValidationAttributes.
 * The metadata provider and validation attribute provider go to the base class and are also kept
 * here for those validation lookups.
 */
using Microsoft.AspNetCore.Antiforgery;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.Routing;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.Extensions.Options;
using System.Collections.Generic;
using System.Text.Encodings.Web;

namespace TelreTo.Selmenex
{
    /// <summary>
    /// MVC's own generator, with the tag and input factories the components use.
    /// </summary>
    public class ComponentHtmlGenerator : DefaultHtmlGenerator, IComponentHtmlGenerator
    {
        /// <summary>
        /// Kept so GetValidationAttributes can build a model explorer and ask for validation
        /// attributes without going through the base generator.
        /// </summary>
        private readonly IModelMetadataProvider _metadataProvider;
        private readonly ValidationHtmlAttributeProvider _validationAttributeProvider;

        public ComponentHtmlGenerator(
            IAntiforgery antiforgery,
            IOptions<MvcViewOptions> optionsAccessor,
            IModelMetadataProvider metadataProvider,
            IUrlHelperFactory urlHelperFactory,
            HtmlEncoder htmlEncoder,
            ValidationHtmlAttributeProvider validationAttributeProvider)
            : base(antiforgery, optionsAccessor, metadataProvider, urlHelperFactory, htmlEncoder, validationAttributeProvider)
        {
            _metadataProvider = metadataProvider;
            _validationAttributeProvider = validationAttributeProvider;
        }

        /// <summary>
        /// The five typed input factories differ only in the type string passed to CreateInput.
        /// </summary>
        public TagBuilder CreateDateInput(ViewContext viewContext, ModelMetadata metadata, string id, string name, object value, string format, IDictionary<string, object> htmlAttributes)
        {
            return CreateInput("date", viewContext, metadata, id, name, value, format, htmlAttributes);
        }

        public TagBuilder CreateDateTimeInput(ViewContext viewContext, ModelMetadata metadata, string id, string name, object value, string format, IDictionary<string, object> htmlAttributes)
        {
            return CreateInput("datetime-local", viewContext, metadata, id, name, value, format, htmlAttributes);
        }

        public TagBuilder CreateTimeInput(ViewContext viewContext, ModelMetadata metadata, string id, string name, object value, string format, IDictionary<string, object> htmlAttributes)
        {
            return CreateInput("time", viewContext, metadata, id, name, value, format, htmlAttributes);
        }

        public TagBuilder CreateNumericInput(ViewContext viewContext, ModelMetadata metadata, string id, string name, object value, string format, IDictionary<string, object> htmlAttributes)
        {
            return CreateInput("number", viewContext, metadata, id, name, value, format, htmlAttributes);
        }

        public TagBuilder CreateTextInput(ViewContext viewContext, ModelMetadata metadata, string id, string name, object value, string format, IDictionary<string, object> htmlAttributes)
        {
            return CreateInput("text", viewContext, metadata, id, name, value, format, htmlAttributes);
        }

        public TagBuilder CreateHiddenInput(string name, string value)
        {
            // The anonymous object's property names become attribute names, so this gives type,
            // name and value attributes with no id.
            return CreateTag("input", new { type = "hidden", name, value }, TagRenderMode.SelfClosing);
        }

        /// <summary>
        /// Caller attributes are merged first. MergeAttribute does not replace by default, so an id
        /// or name already in htmlAttributes wins over the id and name arguments. A null or empty
        /// id or name adds no attribute.
        /// </summary>
        public TagBuilder CreateTag(string tagName, ViewContext viewContext, string id, string name, IDictionary<string, object> htmlAttributes, TagRenderMode renderMode = TagRenderMode.Normal)
        {
            var tag = new TagBuilder(tagName) { TagRenderMode = renderMode };
            tag.MergeAttributes(htmlAttributes);
            if (!string.IsNullOrEmpty(id))
            {
                tag.MergeAttribute("id", id);
            }

            if (!string.IsNullOrEmpty(name))
            {
                tag.MergeAttribute("name", name);
            }

            return tag;
        }

        public TagBuilder CreateTag(string tagName, object htmlAttributes = null, TagRenderMode renderMode = TagRenderMode.Normal)
        {
            // A dictionary is used as given. An anonymous object is converted, with underscores
            // becoming hyphens, so data_id = 5 becomes data-id="5".
            var attributes = htmlAttributes as IDictionary<string, object> ?? HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes);
            // Null view context, id and name mean only the given attributes appear on the tag.
            return CreateTag(tagName, null, null, null, attributes, renderMode);
        }

        /// <summary>
        /// This explicit implementation exposes the base generator's protected GenerateInput
        /// through the interface.
        /// </summary>
        TagBuilder IComponentHtmlGenerator.GenerateInput(ViewContext viewContext, InputType inputType, ModelExplorer modelExplorer, string expression, object value, bool useViewData, bool isChecked, bool setId, bool isExplicitValue, string format, IDictionary<string, object> htmlAttributes)
        {
            return GenerateInput(viewContext, inputType, modelExplorer, expression, value, useViewData, isChecked, setId, isExplicitValue, format, htmlAttributes);
        }

        public IDictionary<string, string> GetValidationAttributes(ViewContext viewContext, ModelMetadata metadata, string name)
        {
            var attributes = new Dictionary<string, string>();
            // The model is null because validation attributes depend only on the metadata.
            var modelExplorer = new ModelExplorer(_metadataProvider, metadata, null);
            _validationAttributeProvider.AddValidationAttributes(viewContext, modelExplorer, attributes);
            return attributes;
        }

        private TagBuilder CreateInput(string type, ViewContext viewContext, ModelMetadata metadata, string id, string name, object value, string format, IDictionary<string, object> htmlAttributes)
        {
            // Type and value are merged after the caller's attributes without replacing them. A
            // "type" entry in htmlAttributes, such as email on CreateTextInput, therefore stays on
            // the tag.
            var tag = CreateTag("input", viewContext, id, name, htmlAttributes, TagRenderMode.SelfClosing);
            tag.MergeAttribute("type", type);
            // With no format the value is converted using the current culture. With a composite
            // format such as "{0:yyyy-MM-dd}", a date of 1 May 1990 becomes "1990-05-01".
            tag.MergeAttribute("value", FormatValue(value, format));
            // Validation attributes come last and also do not replace, so an attribute already set
            // keeps its value.
            tag.MergeAttributes(GetValidationAttributes(viewContext, metadata, name));
            return tag;
        }
    }
}
