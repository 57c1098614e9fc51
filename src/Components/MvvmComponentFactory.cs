/*
 * Creates form component builders for members of a typed view model. Each ...For method turns its
 * selector into a name and finds that property's ModelExplorer under the factory's ModelExplorer.
 * It takes the value either from the caller or from the property on Model, then wraps a new
 * component built from ViewContext, explorer, name and value in its builder. Label methods instead
 * return HTML from HtmlGenerator directly. Container and form ids come from the ViewConfiguration
 * given at construction.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using TelreTo.Selmenex.Components.AutoComplete;
using TelreTo.Selmenex.Components.Checkbox;
using TelreTo.Selmenex.Components.DatePicker;
using TelreTo.Selmenex.Components.DateTimePicker;
using TelreTo.Selmenex.Components.Hidden;
using TelreTo.Selmenex.Components.Input;
using TelreTo.Selmenex.Components.Password;
using TelreTo.Selmenex.Components.Radio;
using TelreTo.Selmenex.Components.TextArea;
using TelreTo.Selmenex.Components.TimePicker;
using TelreTo.Selmenex.Components.Upload;
using System;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Html;

namespace TelreTo.Selmenex.Components
{
    /// <summary>
    /// Uses ViewContext, HtmlGenerator and ModelExpressionProvider from its ComponentFactory base,
    /// which receives the html helper.
    /// </summary>
    public class MvvmComponentFactory<TModel> : ComponentFactory
    {
        public TModel Model { get; }
        public Type ModelType { get; }
        public ViewConfiguration ViewConfiguration { get; }
        public ModelExplorer ModelExplorer { get; }
        /// <summary>
        /// Both ids are read through ViewConfiguration on each access.
        /// </summary>
        public string ContainerId => ViewConfiguration.ContainerId;
        public string FormId => ViewConfiguration.FormId;

        /// <summary>
        /// The model explorer and the model are kept as given, and every later lookup and value
        /// read uses this pair.
        /// </summary>
        public MvvmComponentFactory(IHtmlHelper htmlHelper,
            ViewConfiguration viewConfiguration,
            ModelExplorer modelExplorer,
            TModel model)
            : base(htmlHelper)
        {
            ViewConfiguration = viewConfiguration;
            ModelExplorer = modelExplorer;
            Model = model;
            // ModelType is the static type argument, not the runtime type of model, so a derived
            // instance still reports TModel.
            ModelType = typeof(TModel);
        }

        protected string GetExpressionNameInternal<TProperty>(Expression<Func<TModel, TProperty>> expression)
        {
            // Returns the dotted member path of the selector, which also serves as the field name
            // of every component built here.
            return ModelExpressionProvider.GetExpressionText(expression);
        }

        /// <summary>
        /// Shared by every builder method: the name is the expression text, the explorer is looked
        /// up by that name on ModelExplorer, and the returned ComponentExplorer bundles the three
        /// values.
        /// </summary>
        protected virtual ComponentExplorer GetComponentExplorer<TResult>(Expression<Func<TModel, TResult>> expression, object value = null)
        {
            var name = GetExpressionNameInternal(expression);
            // The property explorer reads its model from Model, so checkables see the model's value.
            var explorer = ModelExplorer.GetExplorerForProperty(name);
            // An explicit value wins, and the property is read only when value is null, so a
            // checkbox or radio can carry the value it was given.
            if (value == null)
            {
                value = explorer.Metadata.PropertyGetter(Model);
            }
            return new ComponentExplorer(name, explorer, value);
        }

        public virtual HiddenBuilder<TResult> HiddenFor<TResult>(Expression<Func<TModel, TResult>> expression)
        {
            var explorer = GetComponentExplorer<TResult>(expression);
            // HiddenFor, TextBoxFor and the other plain builders differ only in the component and
            // builder types they wrap around the same explorer, name and value.
            return new HiddenBuilder<TResult>(new HiddenComponent<TResult>(ViewContext, explorer.ModelExplorer, explorer.Name, explorer.Value));
        }

        public virtual TextBoxBuilder<TResult> TextBoxFor<TResult>(Expression<Func<TModel, TResult>> expression)
        {
            var explorer = GetComponentExplorer<TResult>(expression);
            return new TextBoxBuilder<TResult>(new TextBoxComponent<TResult>(ViewContext, explorer.ModelExplorer, explorer.Name, explorer.Value));
        }

        /// <summary>
        /// The Bind variants build the binding component type for the same member; the lookup path
        /// is the same as in TextBoxFor.
        /// </summary>
        public virtual TextBoxBindingBuilder<TResult> BindTextBoxFor<TResult>(Expression<Func<TModel, TResult>> expression)
        {
            var explorer = GetComponentExplorer<TResult>(expression);
            return new TextBoxBindingBuilder<TResult>(new TextBoxBindingComponent<TResult>(ViewContext, explorer.ModelExplorer, explorer.Name, explorer.Value));
        }

        public virtual IHtmlContent LabelFor<TResult>(Expression<Func<TModel, TResult>> expression)
        {
            var explorer = GetComponentExplorer<TResult>(expression);
            // Null label text and attributes leave the text to the generator, which falls back on
            // the member's metadata.
            return HtmlGenerator.GenerateLabel(ViewContext, explorer.ModelExplorer, explorer.Name, null, null);
        }

        public virtual IHtmlContent LabelFor<TResult>(Expression<Func<TModel, TResult>> expression, string labelText)
        {
            var explorer = GetComponentExplorer<TResult>(expression);
            return HtmlGenerator.GenerateLabel(ViewContext, explorer.ModelExplorer, explorer.Name, labelText, null);
        }

        public virtual IHtmlContent LabelFor<TResult>(Expression<Func<TModel, TResult>> expression, string labelText, object htmlAttributes)
        {
            var explorer = GetComponentExplorer<TResult>(expression);
            return HtmlGenerator.GenerateLabel(ViewContext, explorer.ModelExplorer, explorer.Name, labelText, htmlAttributes);
        }

        public virtual TextAreaBuilder<TResult> TextAreaFor<TResult>(Expression<Func<TModel, TResult>> expression)
        {
            var explorer = GetComponentExplorer<TResult>(expression);
            // The text area takes a string, so the value is converted with ToString, and a null
            // value stays null.
            string value = explorer.Value?.ToString();
            return new TextAreaBuilder<TResult>(new TextAreaComponent<TResult>(ViewContext, explorer.ModelExplorer, explorer.Name, value));
        }

        public virtual PasswordBuilder<TResult> PasswordFor<TResult>(Expression<Func<TModel, TResult>> expression)
        {
            var explorer = GetComponentExplorer<TResult>(expression);
            return new PasswordBuilder<TResult>(new PasswordComponent<TResult>(ViewContext, explorer.ModelExplorer, explorer.Name, explorer.Value));
        }

        public virtual CheckBoxBuilder<TResult> CheckBoxFor<TResult>(Expression<Func<TModel, TResult>> expression, object value)
        {
            // value is forwarded to GetComponentExplorer, so the checkbox carries the value passed
            // in, or the model's value when null is passed.
            var explorer = GetComponentExplorer<TResult>(expression, value);
            return new CheckBoxBuilder<TResult>(new CheckBoxComponent<TResult>(ViewContext, explorer.ModelExplorer, explorer.Name, explorer.Value));
        }

        public virtual CheckBoxBindingBuilder<TResult> BindCheckBoxFor<TResult>(Expression<Func<TModel, TResult>> expression, object value)
        {
            var explorer = GetComponentExplorer<TResult>(expression, value);
            return new CheckBoxBindingBuilder<TResult>(new CheckBoxBindingComponent<TResult>(ViewContext, explorer.ModelExplorer, explorer.Name, explorer.Value));
        }

        public virtual RadioBuilder<TResult> RadioFor<TResult>(Expression<Func<TModel, TResult>> expression, object value)
        {
            var explorer = GetComponentExplorer<TResult>(expression, value);
            return new RadioBuilder<TResult>(new RadioComponent<TResult>(ViewContext, explorer.ModelExplorer, explorer.Name, explorer.Value));
        }

        /// <summary>
        /// Radio builders use the passed value the same way; several radios on one member each pass
        /// their own value and share one name.
        /// </summary>
        public virtual RadioBindingBuilder<TResult> BindRadioFor<TResult>(Expression<Func<TModel, TResult>> expression, object value)
        {
            var explorer = GetComponentExplorer<TResult>(expression, value);
            return new RadioBindingBuilder<TResult>(new RadioBindingComponent<TResult>(ViewContext, explorer.ModelExplorer, explorer.Name, explorer.Value));
        }

        public virtual AutoCompleteBuilder<TResult> AutoCompleteFor<TResult>(Expression<Func<TModel, TResult>> expression)
        {
            var explorer = GetComponentExplorer<TResult>(expression);
            // AutoComplete components also get the container id from ViewConfiguration, unlike the
            // other builders.
            string containerId = ViewConfiguration.ContainerId;
            var value = explorer.Value;
            // Enum values are passed as their GetHashCode result. For an int-based enum that is
            // the numeric value, so a member defined as 3 is passed as 3.
            if (value is Enum e)
            {
                value = e.GetHashCode();
            }
            return new AutoCompleteBuilder<TResult>(new AutoCompleteComponent<TResult>(containerId, ViewContext, explorer.ModelExplorer, explorer.Name, value));
        }

        public virtual AutoCompleteBindingBuilder<TResult> BindAutoCompleteFor<TResult>(Expression<Func<TModel, TResult>> expression)
        {
            var explorer = GetComponentExplorer<TResult>(expression);
            string containerId = ViewConfiguration.ContainerId;
            var value = explorer.Value;
            // Same enum conversion as AutoCompleteFor.
            if (value is Enum e)
            {
                value = e.GetHashCode();
            }
            return new AutoCompleteBindingBuilder<TResult>(new AutoCompleteBindingComponent<TResult>(containerId, ViewContext, explorer.ModelExplorer, explorer.Name, value));
        }

        public virtual DatePickerBuilder<TResult> DatePickerFor<TResult>(Expression<Func<TModel, TResult>> expression)
        {
            var explorer = GetComponentExplorer<TResult>(expression);
            return new DatePickerBuilder<TResult>(new DatePickerComponent<TResult>(ViewContext, explorer.ModelExplorer, explorer.Name, explorer.Value));
        }

        public virtual DatePickerBindingBuilder<TResult> BindDatePickerFor<TResult>(Expression<Func<TModel, TResult>> expression)
        {
            var explorer = GetComponentExplorer<TResult>(expression);
            return new DatePickerBindingBuilder<TResult>(new DatePickerBindingComponent<TResult>(ViewContext, explorer.ModelExplorer, explorer.Name, explorer.Value));
        }

        public virtual DateTimePickerBuilder<TResult> DateTimePickerFor<TResult>(Expression<Func<TModel, TResult>> expression)
        {
            var explorer = GetComponentExplorer<TResult>(expression);
            return new DateTimePickerBuilder<TResult>(new DateTimePickerComponent<TResult>(ViewContext, explorer.ModelExplorer, explorer.Name, explorer.Value));
        }

        public virtual TimePickerBuilder<TResult> TimePickerFor<TResult>(Expression<Func<TModel, TResult>> expression)
        {
            var explorer = GetComponentExplorer<TResult>(expression);
            return new TimePickerBuilder<TResult>(new TimePickerComponent<TResult>(ViewContext, explorer.ModelExplorer, explorer.Name, explorer.Value));
        }

        public virtual UploadBuilder<TResult> UploadFor<TResult>(Expression<Func<TModel, TResult>> expression)
        {
            // Upload and date or time builders take no value argument, so their value always comes
            // from the model property.
            var explorer = GetComponentExplorer<TResult>(expression);
            return new UploadBuilder<TResult>(new UploadComponent<TResult>(ViewContext, explorer.ModelExplorer, explorer.Name, explorer.Value));
        }

        /// <summary>
        /// templateFor is passed to the upload binding component ahead of the value.
        /// </summary>
        public virtual UploadBindingBuilder<TResult> BindUploadFor<TResult>(Expression<Func<TModel, TResult>> expression, string templateFor)
        {
            var explorer = GetComponentExplorer<TResult>(expression);
            return new UploadBindingBuilder<TResult>(new UploadBindingComponent<TResult>(ViewContext, explorer.ModelExplorer, explorer.Name, templateFor, explorer.Value));
        }
    }

    /// <summary>
    /// Bundle of the expression name, the property explorer and the chosen value that
    /// GetComponentExplorer hands to each builder method; its properties are set only in the
    /// constructor.
    /// </summary>
    public class ComponentExplorer
    {
        public string Name { get; }
        public object Value { get; }
        public ModelExplorer ModelExplorer { get; }

        public ComponentExplorer(string name, ModelExplorer modelExplorer, object value = null)
        {
            Name = name;
            ModelExplorer = modelExplorer;
            Value = value;
        }
    }
}
