/*
 * Creates the input components that go inside a Bootstrap form group, each bound to the group's
 * own name, model explorer and value. A form group passes itself to the constructor and later
 * hands this factory to its content function. Each method builds a typed component and returns its
 * builder for further configuration. Name, explorer and value are read from the group at call time
 * through GetComponentExplorer, so every input created for one group shares that binding.
 */
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using TelreTo.Selmenex.Components.Checkbox;
using TelreTo.Selmenex.Components.Hidden;
using TelreTo.Selmenex.Components.Input;
using TelreTo.Selmenex.Components.Password;
using TelreTo.Selmenex.Components.Radio;
using TelreTo.Selmenex.Components.TextArea;
using System.Linq.Expressions;
using TelreTo.Selmenex.Components.AutoComplete;
using TelreTo.Selmenex.Components.DatePicker;
using TelreTo.Selmenex.Components.DateTimePicker;
using TelreTo.Selmenex.Components.Upload;
using TelreTo.Selmenex.Components.TimePicker;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace TelreTo.Selmenex.Components.Bootstrap
{
    public class BootstrapComponentFactory<TModel>
    {
        protected IHtmlHelper HtmlHelper => Component.HtmlHelper;

        protected ViewContext ViewContext => HtmlHelper.ViewContext;

        protected string ComponentName => Component.Name;

        /// <summary>
        /// The owning form group; HtmlHelper, ViewContext and ComponentName are read through it on
        /// each access.
        /// </summary>
        BootstrapFormGroupComponent<TModel> Component { get; }

        public BootstrapComponentFactory(BootstrapFormGroupComponent<TModel> component)
        {
            Component = component;
        }

        /// <summary>
        /// An explicit value wins; otherwise ViewData is evaluated with the group's name, so name
        /// "Email" reads the Email entry or model property. The explorer is null when the group has
        /// no explorer factory.
        /// </summary>
        protected virtual ComponentExplorer GetComponentExplorer(object value = null)
        {
            var modelExplorer = Component.ModelExplorerFactory?.Invoke();
            value = value ?? HtmlHelper.ViewData.Eval(ComponentName);
            return new ComponentExplorer(ComponentName, modelExplorer, value);
        }
        
        public virtual HiddenBuilder<TModel> HiddenFor()
        {
            var descriptor = GetComponentExplorer();
            var component = new HiddenComponent<TModel>(ViewContext, descriptor.ModelExplorer, descriptor.Name, descriptor.Value);
            return new HiddenBuilder<TModel>(component);
        }

        public virtual TextBoxBuilder<TModel> TextBox()
        {
            var descriptor = GetComponentExplorer();
            var component = new TextBoxComponent<TModel>(Component.ViewContext, descriptor.ModelExplorer, descriptor.Name, descriptor.Value);
            return new TextBoxBuilder<TModel>(component);
        }

        public virtual TextAreaBuilder<TModel> TextArea()
        {
            var descriptor = GetComponentExplorer();
            // The text area takes its value as a string, and a null value stays null.
            var value = descriptor.Value?.ToString();
            var component = new TextAreaComponent<TModel>(ViewContext, descriptor.ModelExplorer, descriptor.Name, value);
            return new TextAreaBuilder<TModel>(component);
        }

        public virtual PasswordBuilder<TModel> Password()
        {
            var descriptor = GetComponentExplorer();
            var component = new PasswordComponent<TModel>(ViewContext, descriptor.ModelExplorer, descriptor.Name, descriptor.Value);
            return new PasswordBuilder<TModel>(component);
        }

        /// <summary>
        /// Unlike most inputs here, a value passed to this method replaces the one read from
        /// ViewData.
        /// </summary>
        public virtual CheckBoxBuilder<TModel> CheckBox(object value = null)
        {
            var descriptor = GetComponentExplorer(value);
            var component = new CheckBoxComponent<TModel>(ViewContext, descriptor.ModelExplorer, descriptor.Name, descriptor.Value);
            return new CheckBoxBuilder<TModel>(component);
        }

        public virtual RadioBuilder<TModel> Radio(object value = null)
        {
            var descriptor = GetComponentExplorer(value);
            var component = new RadioComponent<TModel>(ViewContext, descriptor.ModelExplorer, descriptor.Name, descriptor.Value);
            return new RadioBuilder<TModel>(component);
        }

        public virtual AutoCompleteBuilder<TModel> AutoComplete()
        {
            var descriptor = GetComponentExplorer();
            // The component finds the property's descriptor attribute in the explorer metadata,
            // which the returned builder's data-source builder can then use.
            var component = new AutoCompleteComponent<TModel>(ViewContext, descriptor.ModelExplorer, descriptor.Name, descriptor.Value);
            return new AutoCompleteBuilder<TModel>(component);
        }

        /// <summary>
        /// The expression gives the value's type; the value is the group's own, read from ViewData
        /// by the group name like the other inputs.
        /// </summary>
        public virtual AutoCompleteBindingBuilder<TResult> BindAutoCompleteFor<TResult>(Expression<System.Func<TModel, TResult>> expression)
        {
            var descriptor = GetComponentExplorer();
            var value = descriptor.Value;
            // An enum value is replaced by its hash code, which for an int-based enum is its
            // numeric value. A member equal to 3 therefore serializes as initial value "3" rather
            // than the member's name.
            if (value is System.Enum tEnum)
                value = tEnum.GetHashCode();

            // Component and builder are typed by TResult, the expression's result type, while the
            // name, explorer and value still come from the group.
            var component = new AutoCompleteBindingComponent<TResult>(ViewContext, descriptor.ModelExplorer, descriptor.Name, value);
            return new AutoCompleteBindingBuilder<TResult>(component);
        }

        public virtual DatePickerBuilder<TModel> DatePicker()
        {
            var descriptor = GetComponentExplorer();
            var component = new DatePickerComponent<TModel>(ViewContext, descriptor.ModelExplorer, descriptor.Name, descriptor.Value);
            return new DatePickerBuilder<TModel>(component);
        }

        public virtual DateTimePickerBuilder<TModel> DateTimePicker()
        {
            var descriptor = GetComponentExplorer();
            var component = new DateTimePickerComponent<TModel>(ViewContext, descriptor.ModelExplorer, descriptor.Name, descriptor.Value);
            return new DateTimePickerBuilder<TModel>(component);
        }

        public virtual TimePickerBuilder<TModel> TimePicker()
        {
            var descriptor = GetComponentExplorer();
            var component = new TimePickerComponent<TModel>(ViewContext, descriptor.ModelExplorer, descriptor.Name, descriptor.Value);
            return new TimePickerBuilder<TModel>(component);
        }

        public virtual UploadBuilder<TModel> Upload()
        {
            var descriptor = GetComponentExplorer();
            var component = new UploadComponent<TModel>(ViewContext, descriptor.ModelExplorer, descriptor.Name, descriptor.Value);
            return new UploadBuilder<TModel>(component);
        }
    }
}
