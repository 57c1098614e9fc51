/*
 * Declares how components build their HTML as TagBuilder objects. Most of the input builders share
 * one parameter shape: view context, model metadata, id, name, value, format string and an
 * attribute dictionary. Because of that, a caller can change the input kind just by calling a
 * different method. GenerateInput, GenerateHiddenForCheckbox and GenerateLabel take a
 * ModelExplorer and an expression string instead of metadata, id and name. GetValidationAttributes
 * returns plain string pairs for a given metadata and field name.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using System.Collections.Generic;

namespace TelreTo.Selmenex
{
    public interface IComponentHtmlGenerator
    {
        /// <summary>
        /// The five Create...Input methods take identical parameters, so the method chosen is the
        /// only thing that selects the input kind.
        /// </summary>
        TagBuilder CreateDateInput(
            ViewContext viewContext,
            Microsoft.AspNetCore.Mvc.ModelBinding.ModelMetadata metadata,
            string id,
            string name,
            object value,
            string format,
            IDictionary<string, object> htmlAttributes);

        TagBuilder CreateDateTimeInput(
            ViewContext viewContext,
            Microsoft.AspNetCore.Mvc.ModelBinding.ModelMetadata metadata,
            string id,
            string name,
            object value,
            string format,
            IDictionary<string, object> htmlAttributes);

        TagBuilder CreateTimeInput(
            ViewContext viewContext,
            Microsoft.AspNetCore.Mvc.ModelBinding.ModelMetadata metadata,
            string id,
            string name,
            object value,
            string format,
            IDictionary<string, object> htmlAttributes);

        TagBuilder CreateNumericInput(
            ViewContext viewContext,
            Microsoft.AspNetCore.Mvc.ModelBinding.ModelMetadata metadata,
            string id,
            string name,
            object value,
            string format,
            IDictionary<string, object> htmlAttributes);

        TagBuilder CreateTextInput(
            ViewContext viewContext,
            Microsoft.AspNetCore.Mvc.ModelBinding.ModelMetadata metadata,
            string id,
            string name,
            object value,
            string format,
            IDictionary<string, object> htmlAttributes);

        /// <summary>
        /// Needs only a name and a string value, with no view context, metadata or attributes.
        /// </summary>
        TagBuilder CreateHiddenInput(
           string name,
           string value);

        /// <summary>
        /// This overload takes the context, id and name plus an attribute dictionary; the next one
        /// takes just the tag name and an attribute object defaulting to null. Both default to
        /// TagRenderMode.Normal, which writes the start tag, the content and the end tag.
        /// </summary>
        TagBuilder CreateTag(
            string tagName,
            ViewContext viewContext,
            string id,
            string name,
            IDictionary<string, object> htmlAttributes,
            TagRenderMode renderMode = TagRenderMode.Normal);

        TagBuilder CreateTag(
            string tagName,
            object htmlAttributes = null,
            TagRenderMode renderMode = TagRenderMode.Normal);

        /// <summary>
        /// The four flags say whether the value comes from view data, whether the input is checked,
        /// whether an id is set, and whether the value was given explicitly.
        /// </summary>
        TagBuilder GenerateInput(
            ViewContext viewContext,
            InputType inputType,
            ModelExplorer modelExplorer,
            string expression,
            object value,
            bool useViewData,
            bool isChecked,
            bool setId,
            bool isExplicitValue,
            string format,
            IDictionary<string, object> htmlAttributes);

        TagBuilder GenerateHiddenForCheckbox(
            ViewContext viewContext,
            ModelExplorer modelExplorer,
            string expression);

        /// <summary>
        /// Returns string-to-string pairs, unlike the object-valued attribute dictionaries the
        /// other methods take.
        /// </summary>
        IDictionary<string, string> GetValidationAttributes(
           ViewContext viewContext,
           Microsoft.AspNetCore.Mvc.ModelBinding.ModelMetadata metadata,
           string name);

        /// <summary>
        /// Takes its attributes as a plain object rather than a dictionary, alongside an explicit
        /// label text.
        /// </summary>
        TagBuilder GenerateLabel(
            ViewContext viewContext,
            ModelExplorer modelExplorer,
            string expression,
            string labelText,
            object htmlAttributes);
    }
}
