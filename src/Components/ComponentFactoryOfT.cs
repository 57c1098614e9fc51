/*
 * Turns lambda expressions over a view's model type into form components and wraps each one in a
 * builder that the view configures further. Almost every member runs the same steps: build a model
 * expression from the helper's view data, throw InvalidOperationException if none comes back, take
 * its model explorer, derive the field name from the expression, resolve a value, construct the
 * matching component with the view context, and hand it to a builder. The only state is the typed
 * HTML helper captured at construction, and view data, view context and metadata are read through
 * it on each call. Grid and filter panel builders are typed by their own row type and need only
 * the view context. Label methods skip the builder and return generated HTML directly.
 */
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using TelreTo.Selmenex.Components.AutoComplete;
using TelreTo.Selmenex.Components.Bootstrap;
using TelreTo.Selmenex.Components.Checkbox;
using TelreTo.Selmenex.Components.DatePicker;
using TelreTo.Selmenex.Components.DateTimePicker;
using TelreTo.Selmenex.Components.FilterPanel;
using TelreTo.Selmenex.Components.Grid;
using TelreTo.Selmenex.Components.Hidden;
using TelreTo.Selmenex.Components.Input;
using TelreTo.Selmenex.Components.Password;
using TelreTo.Selmenex.Components.Radio;
using TelreTo.Selmenex.Components.TextArea;
using TelreTo.Selmenex.Components.TimePicker;
using TelreTo.Selmenex.Components.Upload;
using System;
using System.Linq.Expressions;

namespace TelreTo.Selmenex.Components
{
    /// <summary>
    /// Generic factory bound to one model type, so expressions such as m =&gt; m.Name are checked
    /// at compile time against TModel; ModelExpressionProvider, HtmlGenerator and ViewContext are
    /// not declared here and come through the ComponentFactory base.
    /// </summary>
    public class ComponentFactory<TModel> : ComponentFactory
    {
        /// <summary>
        /// Typed helper kept alongside the copy passed to the base; every method reads ViewData,
        /// ViewContext or MetadataProvider from it at call time, so nothing is cached between
        /// calls.
        /// </summary>
        private IHtmlHelper<TModel> _htmlHelper;

        /// <summary>
        /// Metadata for the model type as a whole, not for any single property, fetched from the
        /// metadata provider on every read rather than stored.
        /// </summary>
        protected Microsoft.AspNetCore.Mvc.ModelBinding.ModelMetadata ModelMetadata
           => _htmlHelper.MetadataProvider.GetMetadataForType(typeof(TModel));

        /// <summary>
        /// The same helper goes to the base constructor and into the typed field; the typed field
        /// is what gives the expression overloads access to view data for TModel.
        /// </summary>
        public ComponentFactory(IHtmlHelper<TModel> htmlHelper) : base(htmlHelper)
        {
            _htmlHelper = htmlHelper;
        }

        /// <summary>
        /// Converts the lambda into the dotted field name used both as the form field name and as
        /// the key for view-data lookups; for example m =&gt; m.Address.City yields "Address.City".
        /// </summary>
        protected string GetExpressionNameInternal<TProperty>(Expression<Func<TModel, TProperty>> expression)
        {
            return ModelExpressionProvider.GetExpressionText<TModel, TProperty>(expression);
        }

        /// <summary>
        /// Resolves the expression to a model explorer, which carries the property's metadata
        /// together with its current value from the view's model.
        /// </summary>
        protected ModelExplorer GetModelExplorer<TProperty>(Expression<Func<TModel, TProperty>> expression)
        {
            var modelExpression = ModelExpressionProvider.CreateModelExpression(_htmlHelper.ViewData, expression);
            // A null model expression becomes an InvalidOperationException naming the field, so
            // callers can use the returned explorer without a null check of their own.
            if (modelExpression == null)
            {
                var expressionName = GetExpressionNameInternal(expression);

                throw new InvalidOperationException("No model metadata: " + expressionName);
            }

            return modelExpression.ModelExplorer;
        }

        /// <summary>
        /// The grid's row type T is independent of TModel, so no expression or metadata is involved
        /// and the component receives only the view context.
        /// </summary>
        public virtual GridBuilder<T> Grid<T>() where T : class
        {
            var component = new GridComponent<T>(_htmlHelper.ViewContext);
            return new GridBuilder<T>(component);
        }

        /// <summary>
        /// Like Grid, this depends only on the view context and its own type argument, not on
        /// TModel.
        /// </summary>
        public virtual FilterPanelBuilder<T> FilterPanel<T>() where T : class
        {
            var component = new FilterPanelComponent<T>(_htmlHelper.ViewContext);
            return new FilterPanelBuilder<T>(component);
        }

        public virtual HiddenBuilder<TModel> HiddenFor<TResult>(Expression<Func<TModel, TResult>> expression, object value = null)
        {
            var modelExpression = ModelExpressionProvider.CreateModelExpression(_htmlHelper.ViewData, expression);
            // Guard repeated by every expression overload below: without a model expression there
            // is no explorer to pass on, so the call fails early with the field name in the
            // message instead of building a component with no metadata.
            if (modelExpression == null)
            {
                var expressionName = GetExpressionNameInternal(expression);
                throw new InvalidOperationException("Null ModelMetadata for " + expressionName);
            }
            var modelExplorer = modelExpression.ModelExplorer;
            // The name is derived from the lambda rather than read from the model expression, and
            // serves both as the field name and as the lookup key on the next line.
            var name = GetExpressionNameInternal(expression);
            // A caller-supplied value takes priority; only null falls back to ViewData.Eval, which
            // resolves the dotted name against view data entries and the model. For example, with
            // value null and a model whose Address.City is "Red", the component receives "Red";
            // passing "Blue" explicitly skips the lookup.
            value = value ?? _htmlHelper.ViewData.Eval(name);
            // The component gets the view context, explorer, name and resolved value; the builder
            // wraps it and is what the view chains further calls on.
            var context = new HiddenComponent<TModel>(_htmlHelper.ViewContext, modelExplorer, name, value);
            return new HiddenBuilder<TModel>(context);
        }

        /// <summary>
        /// Same steps as HiddenFor; the resolved value is passed through to the component
        /// unchanged, whatever its type.
        /// </summary>
        public virtual TextBoxBuilder<TModel> TextBoxFor<TResult>(Expression<Func<TModel, TResult>> expression, object value = null)
        {
            var modelExpression = ModelExpressionProvider.CreateModelExpression(_htmlHelper.ViewData, expression);
            if (modelExpression == null)
            {
                var expressionName = GetExpressionNameInternal(expression);
                throw new InvalidOperationException("Null ModelMetadata for " + expressionName);
            }
            var modelExplorer = modelExpression.ModelExplorer;
            var name = GetExpressionNameInternal(expression);
            value = value ?? _htmlHelper.ViewData.Eval(name);
            var context = new TextBoxComponent<TModel>(_htmlHelper.ViewContext, modelExplorer, name, value);
            return new TextBoxBuilder<TModel>(context);
        }

        /// <summary>
        /// Binding variant of TextBoxFor with identical lookup and fallback; only the component and
        /// builder types differ.
        /// </summary>
        public virtual TextBoxBindingBuilder<TModel> BindTextBoxFor<TResult>(Expression<Func<TModel, TResult>> expression, object value = null)
        {
            var modelExpression = ModelExpressionProvider.CreateModelExpression(_htmlHelper.ViewData, expression);
            if (modelExpression == null)
            {
                var expressionName = GetExpressionNameInternal(expression);
                throw new InvalidOperationException("Null ModelMetadata for " + expressionName);
            }
            var modelExplorer = modelExpression.ModelExplorer;
            var name = GetExpressionNameInternal(expression);
            value = value ?? _htmlHelper.ViewData.Eval(name);
            var context = new TextBoxBindingComponent<TModel>(_htmlHelper.ViewContext, modelExplorer, name, value);
            return new TextBoxBindingBuilder<TModel>(context);
        }

        /// <summary>
        /// Same lookup and fallback as the text box, with one extra step that turns the value into
        /// text.
        /// </summary>
        public virtual TextAreaBuilder<TModel> TextAreaFor<TResult>(Expression<Func<TModel, TResult>> expression, object value = null)
        {
            var modelExpression = ModelExpressionProvider.CreateModelExpression(_htmlHelper.ViewData, expression);
            if (modelExpression == null)
            {
                var expressionName = GetExpressionNameInternal(expression);
                throw new InvalidOperationException("Null ModelMetadata for " + expressionName);
            }
            var modelExplorer = modelExpression.ModelExplorer;
            var name = GetExpressionNameInternal(expression);
            value = value ?? _htmlHelper.ViewData.Eval(name);
            // The text area component takes a string, so the value is converted here; null stays
            // null rather than becoming an empty string, and an integer 42 arrives as "42".
            string text = value != null ? value.ToString() : null;
            var context = new TextAreaComponent<TModel>(_htmlHelper.ViewContext, modelExplorer, name, text);
            return new TextAreaBuilder<TModel>(context);
        }

        /// <summary>
        /// The current value of a password field is looked up exactly like any other field, and an
        /// explicit value still overrides it.
        /// </summary>
        public virtual PasswordBuilder<TModel> PasswordFor<TResult>(Expression<Func<TModel, TResult>> expression, object value = null)
        {
            var modelExpression = ModelExpressionProvider.CreateModelExpression(_htmlHelper.ViewData, expression);
            if (modelExpression == null)
            {
                var expressionName = GetExpressionNameInternal(expression);
                throw new InvalidOperationException("Null ModelMetadata for " + expressionName);
            }
            var modelExplorer = modelExpression.ModelExplorer;
            var name = GetExpressionNameInternal(expression);
            value = value ?? _htmlHelper.ViewData.Eval(name);
            var context = new PasswordComponent<TModel>(_htmlHelper.ViewContext, modelExplorer, name, value);
            return new PasswordBuilder<TModel>(context);
        }

        /// <summary>
        /// The value here is mandatory and is never looked up in view data, unlike the text inputs,
        /// so the model's current value reaches the component only through the model explorer.
        /// </summary>
        public virtual CheckBoxBuilder<TModel> CheckBoxFor<TResult>(Expression<Func<TModel, TResult>> expression, object value)
        {
            // Null is rejected before the expression is evaluated, so a missing value is reported
            // even when the expression itself would also fail.
            if (value == null)
                throw new ArgumentNullException("RadioFor value must not be empty");

            var modelExpression = ModelExpressionProvider.CreateModelExpression(_htmlHelper.ViewData, expression);
            if (modelExpression == null)
            {
                var expressionName = GetExpressionNameInternal(expression);
                throw new InvalidOperationException("Null ModelMetadata for " + expressionName);
            }
            var modelExplorer = modelExpression.ModelExplorer;
            var name = GetExpressionNameInternal(expression);
            var context = new CheckBoxComponent<TModel>(_htmlHelper.ViewContext, modelExplorer, name, value);
            return new CheckBoxBuilder<TModel>(context);
        }

        /// <summary>
        /// Binding variant of CheckBoxFor with the same required value and no view-data fallback.
        /// </summary>
        public virtual CheckBoxBindingBuilder<TModel> BindCheckBoxFor<TResult>(Expression<Func<TModel, TResult>> expression, object value)
        {
            if (value == null)
                throw new ArgumentNullException("RadioFor value must not be empty");

            var modelExpression = ModelExpressionProvider.CreateModelExpression(_htmlHelper.ViewData, expression);
            if (modelExpression == null)
            {
                var expressionName = GetExpressionNameInternal(expression);
                throw new InvalidOperationException("Null ModelMetadata for " + expressionName);
            }
            var modelExplorer = modelExpression.ModelExplorer;
            var name = GetExpressionNameInternal(expression);
            var context = new CheckBoxBindingComponent<TModel>(_htmlHelper.ViewContext, modelExplorer, name, value);
            return new CheckBoxBindingBuilder<TModel>(context);
        }

        /// <summary>
        /// Same required-value rule as CheckBoxFor; several radios built from one expression share
        /// the same derived field name and differ only by this value.
        /// </summary>
        public virtual RadioBuilder<TModel> RadioFor<TResult>(Expression<Func<TModel, TResult>> expression, object value)
        {
            if (value == null)
                throw new ArgumentNullException("RadioFor value must not be empty");

            var modelExpression = ModelExpressionProvider.CreateModelExpression(_htmlHelper.ViewData, expression);
            if (modelExpression == null)
            {
                var expressionName = GetExpressionNameInternal(expression);
                throw new InvalidOperationException("Null ModelMetadata for " + expressionName);
            }
            var modelExplorer = modelExpression.ModelExplorer;
            var name = GetExpressionNameInternal(expression);
            var context = new RadioComponent<TModel>(_htmlHelper.ViewContext, modelExplorer, name, value);
            return new RadioBuilder<TModel>(context);
        }

        /// <summary>
        /// Binding variant of RadioFor; the value is required and passed through unchanged.
        /// </summary>
        public virtual RadioBindingBuilder<TModel> BindRadioFor<TResult>(Expression<Func<TModel, TResult>> expression, object value)
        {
            if (value == null)
                throw new ArgumentNullException("RadioFor value must not be empty");

            var modelExpression = ModelExpressionProvider.CreateModelExpression(_htmlHelper.ViewData, expression);
            if (modelExpression == null)
            {
                var expressionName = GetExpressionNameInternal(expression);
                throw new InvalidOperationException("Null ModelMetadata for " + expressionName);
            }
            var modelExplorer = modelExpression.ModelExplorer;
            var name = GetExpressionNameInternal(expression);
            var context = new RadioBindingComponent<TModel>(_htmlHelper.ViewContext, modelExplorer, name, value);
            return new RadioBindingBuilder<TModel>(context);
        }

        /// <summary>
        /// Follows the usual lookup and fallback, then normalises enum values before building the
        /// component.
        /// </summary>
        public virtual AutoCompleteBuilder<TModel> AutoCompleteFor<TResult>(Expression<Func<TModel, TResult>> expression, object value = null)
        {
            var modelExpression = ModelExpressionProvider.CreateModelExpression(_htmlHelper.ViewData, expression);
            if (modelExpression == null)
            {
                var expressionName = GetExpressionNameInternal(expression);
                throw new InvalidOperationException("Null ModelMetadata for " + expressionName);
            }
            var modelExplorer = modelExpression.ModelExplorer;
            var name = GetExpressionNameInternal(expression);
            value = value ?? _htmlHelper.ViewData.Eval(name);
            // Enum values are replaced by their hash code; for an enum backed by int this equals
            // the numeric value, so a member defined as 3 reaches the component as the integer 3
            // rather than as the enum or its name.
            if (value is Enum e)
            {
                value = e.GetHashCode();
            }
            var context = new AutoCompleteComponent<TModel>(_htmlHelper.ViewContext, modelExplorer, name, value);
            return new AutoCompleteBuilder<TModel>(context);
        }

        /// <summary>
        /// Binding variant of AutoCompleteFor, including the same enum-to-integer conversion.
        /// </summary>
        public virtual AutoCompleteBindingBuilder<TModel> BindAutoCompleteFor<TResult>(Expression<Func<TModel, TResult>> expression, object value = null)
        {
            var modelExpression = ModelExpressionProvider.CreateModelExpression(_htmlHelper.ViewData, expression);
            if (modelExpression == null)
            {
                var expressionName = GetExpressionNameInternal(expression);
                throw new InvalidOperationException("Null ModelMetadata for " + expressionName);
            }
            var modelExplorer = modelExpression.ModelExplorer;
            var name = GetExpressionNameInternal(expression);
            value = value ?? _htmlHelper.ViewData.Eval(name);
            // Keeps both autocomplete variants handing their component the same kind of value for
            // enum properties.
            if (value is Enum e) {
                value = e.GetHashCode();
            }
            var context = new AutoCompleteBindingComponent<TModel>(_htmlHelper.ViewContext, modelExplorer, name, value);
            return new AutoCompleteBindingBuilder<TModel>(context);
        }

        /// <summary>
        /// The value is passed as an object without conversion, so whatever type the property or
        /// caller supplies, such as a DateTime or a string, reaches the component as is.
        /// </summary>
        public virtual DatePickerBuilder<TModel> DatePickerFor<TResult>(Expression<Func<TModel, TResult>> expression, object value = null)
        {
            var modelExpression = ModelExpressionProvider.CreateModelExpression(_htmlHelper.ViewData, expression);
            if (modelExpression == null)
            {
                var expressionName = GetExpressionNameInternal(expression);
                throw new InvalidOperationException("Null ModelMetadata for " + expressionName);
            }
            var modelExplorer = modelExpression.ModelExplorer;
            var name = GetExpressionNameInternal(expression);
            value = value ?? _htmlHelper.ViewData.Eval(name);
            var context = new DatePickerComponent<TModel>(_htmlHelper.ViewContext, modelExplorer, name, value);
            return new DatePickerBuilder<TModel>(context);
        }

        /// <summary>
        /// Binding variant of DatePickerFor with identical value resolution.
        /// </summary>
        public virtual DatePickerBindingBuilder<TModel> BindDatePickerFor<TResult>(Expression<Func<TModel, TResult>> expression, object value = null)
        {
            var modelExpression = ModelExpressionProvider.CreateModelExpression(_htmlHelper.ViewData, expression);
            if (modelExpression == null)
            {
                var expressionName = GetExpressionNameInternal(expression);
                throw new InvalidOperationException("Null ModelMetadata for " + expressionName);
            }
            var modelExplorer = modelExpression.ModelExplorer;
            var name = GetExpressionNameInternal(expression);
            value = value ?? _htmlHelper.ViewData.Eval(name);
            var context = new DatePickerBindingComponent<TModel>(_htmlHelper.ViewContext, modelExplorer, name, value);
            return new DatePickerBindingBuilder<TModel>(context);
        }

        /// <summary>
        /// Same resolution as DatePickerFor; any formatting of the date and time is left to the
        /// component.
        /// </summary>
        public virtual DateTimePickerBuilder<TModel> DateTimePickerFor<TResult>(Expression<Func<TModel, TResult>> expression, object value = null)
        {
            var modelExpression = ModelExpressionProvider.CreateModelExpression(_htmlHelper.ViewData, expression);
            if (modelExpression == null)
            {
                var expressionName = GetExpressionNameInternal(expression);
                throw new InvalidOperationException("Null ModelMetadata for " + expressionName);
            }
            var modelExplorer = modelExpression.ModelExplorer;
            var name = GetExpressionNameInternal(expression);
            value = value ?? _htmlHelper.ViewData.Eval(name);
            var context = new DateTimePickerComponent<TModel>(_htmlHelper.ViewContext, modelExplorer, name, value);
            return new DateTimePickerBuilder<TModel>(context);
        }

        /// <summary>
        /// Same resolution as DatePickerFor, with the value passed unchanged to the time picker
        /// component.
        /// </summary>
        public virtual TimePickerBuilder<TModel> TimePickerFor<TResult>(Expression<Func<TModel, TResult>> expression, object value = null)
        {
            var modelExpression = ModelExpressionProvider.CreateModelExpression(_htmlHelper.ViewData, expression);
            if (modelExpression == null)
            {
                var expressionName = GetExpressionNameInternal(expression);
                throw new InvalidOperationException("Null ModelMetadata for " + expressionName);
            }
            var modelExplorer = modelExpression.ModelExplorer;
            var name = GetExpressionNameInternal(expression);
            value = value ?? _htmlHelper.ViewData.Eval(name);
            var context = new TimePickerComponent<TModel>(_htmlHelper.ViewContext, modelExplorer, name, value);
            return new TimePickerBuilder<TModel>(context);
        }

        /// <summary>
        /// Takes no value argument: the value always comes from view data by field name and is null
        /// when nothing is found there.
        /// </summary>
        public virtual UploadBuilder<TModel> UploadFor<TResult>(Expression<Func<TModel, TResult>> expression)
        {
            var modelExpression = ModelExpressionProvider.CreateModelExpression(_htmlHelper.ViewData, expression);
            if (modelExpression == null)
            {
                var expressionName = GetExpressionNameInternal(expression);
                throw new InvalidOperationException("Null ModelMetadata for " + expressionName);
            }
            var modelExplorer = modelExpression.ModelExplorer;
            var name = GetExpressionNameInternal(expression);
            var value = _htmlHelper.ViewData.Eval(name);
            var context = new UploadComponent<TModel>(_htmlHelper.ViewContext, modelExplorer, name, value);
            return new UploadBuilder<TModel>(context);
        }

        /// <summary>
        /// templateFor is passed through as given, placed between the name and the value; as in
        /// UploadFor, the value is always looked up in view data.
        /// </summary>
        public virtual UploadBindingBuilder<TModel> BindUploadFor<TResult>(Expression<Func<TModel, TResult>> expression, string templateFor)
        {
            var modelExpression = ModelExpressionProvider.CreateModelExpression(_htmlHelper.ViewData, expression);
            if (modelExpression == null)
            {
                var expressionName = GetExpressionNameInternal(expression);
                throw new InvalidOperationException("Null ModelMetadata for " + expressionName);
            }
            var modelExplorer = modelExpression.ModelExplorer;
            var name = GetExpressionNameInternal(expression);
            var value = _htmlHelper.ViewData.Eval(name);
            var context = new UploadBindingComponent<TModel>(_htmlHelper.ViewContext, modelExplorer, name, templateFor, value);
            return new UploadBindingBuilder<TModel>(context);
        }

        /// <summary>
        /// No value is resolved here; the component gets the explorer, the name and the factory
        /// delegate, which receives a BootstrapComponentFactory for the same model type and returns
        /// HTML content.
        /// </summary>
        public virtual BootstrapFormGroupBuilder<TModel> BootstrapFormGroupFor<TResult>(Expression<Func<TModel, TResult>> expression, Func<BootstrapComponentFactory<TModel>, IHtmlContent> factory)
        {
            var modelExpression = ModelExpressionProvider.CreateModelExpression(_htmlHelper.ViewData, expression);
            if (modelExpression == null)
            {
                var expressionName = GetExpressionNameInternal(expression);
                throw new InvalidOperationException("Null ModelMetadata for " + expressionName);
            }
            ModelExplorer modelExplorer = modelExpression.ModelExplorer;
            var name = GetExpressionNameInternal(expression);
            var context = new BootstrapFormGroupComponent<TModel>(_htmlHelper.ViewContext, modelExplorer, factory, name);
            return new BootstrapFormGroupBuilder<TModel>(context);
        }

        /// <summary>
        /// Returns finished HTML at once instead of a builder. The field name comes from
        /// modelExpression.Name rather than GetExpressionNameInternal, and null label text and
        /// attributes leave the generator to take the text from the metadata.
        /// </summary>
        public virtual IHtmlContent LabelFor<TResult>(Expression<Func<TModel, TResult>> expression)
        {
            var modelExpression = ModelExpressionProvider.CreateModelExpression(_htmlHelper.ViewData, expression);
            if (modelExpression == null)
            {
                var expressionName = GetExpressionNameInternal(expression);
                throw new InvalidOperationException("Null ModelMetadata for " + expressionName);
            }
            var modelExplorer = modelExpression.ModelExplorer;
            return HtmlGenerator.GenerateLabel(ViewContext, modelExplorer, modelExpression.Name, null, null);
        }

        /// <summary>
        /// With explicit label text; passing null for labelText behaves like the single-argument
        /// overload.
        /// </summary>
        public virtual IHtmlContent LabelFor<TResult>(Expression<Func<TModel, TResult>> expression, string labelText)
        {
            var modelExpression = ModelExpressionProvider.CreateModelExpression(_htmlHelper.ViewData, expression);
            if (modelExpression == null)
            {
                var expressionName = GetExpressionNameInternal(expression);
                throw new InvalidOperationException("Null ModelMetadata for " + expressionName);
            }
            var modelExplorer = modelExpression.ModelExplorer;
            return HtmlGenerator.GenerateLabel(ViewContext, modelExplorer, modelExpression.Name, labelText, null);
        }

        /// <summary>
        /// htmlAttributes goes straight to the generator, which accepts an anonymous object or a
        /// dictionary of attribute names and values.
        /// </summary>
        public virtual IHtmlContent LabelFor<TResult>(Expression<Func<TModel, TResult>> expression, string labelText, object htmlAttributes)
        {
            var modelExpression = ModelExpressionProvider.CreateModelExpression(_htmlHelper.ViewData, expression);
            if (modelExpression == null)
            {
                var expressionName = GetExpressionNameInternal(expression);
                throw new InvalidOperationException("Null ModelMetadata for " + expressionName);
            }
            var modelExplorer = modelExpression.ModelExplorer;
            return HtmlGenerator.GenerateLabel(ViewContext, modelExplorer, modelExpression.Name, labelText, htmlAttributes);
        }
    }
}
