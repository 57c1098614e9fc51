/*
 * Creates form components: each method builds a new component against the wrapped IHtmlHelper's
 * ViewContext and returns it inside its matching builder. Nothing is shared between returned
 * builders except that ViewContext, so two calls never share attributes or names. Services are
 * looked up through the same ViewContext each time they are needed, with no caching. The two
 * button methods also preset binding text on their builders through KoBinding before returning
 * them.
 */
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using TelreTo.Selmenex.Components;
using TelreTo.Selmenex.Components.AutoComplete;
using TelreTo.Selmenex.Components.Button;
using TelreTo.Selmenex.Components.Checkbox;
using TelreTo.Selmenex.Components.DatePicker;
using TelreTo.Selmenex.Components.DateTimePicker;
using TelreTo.Selmenex.Components.Hidden;
using TelreTo.Selmenex.Components.Input;
using TelreTo.Selmenex.Components.Notification;
using TelreTo.Selmenex.Components.Password;
using TelreTo.Selmenex.Components.Radio;
using TelreTo.Selmenex.Components.TextArea;
using TelreTo.Selmenex.Components.TimePicker;
using TelreTo.Selmenex.Components.Upload;
using TelreTo.Selmenex.Extensions;
using System;
using System.Linq.Expressions;

namespace TelreTo.Selmenex.Components
{
    public class ComponentFactory
    {
        private IHtmlHelper _htmlHelper;

        /// <summary>
        /// This is null when the helper has no ViewContext; otherwise it is the current request's
        /// service provider.
        /// </summary>
        protected IServiceProvider Resolver
        {
            get
            {
                return _htmlHelper.ViewContext?.HttpContext.RequestServices;
            }
        }

        public ComponentFactory(IHtmlHelper htmlHelper)
        {
            _htmlHelper = htmlHelper;
        }

        public IHtmlHelper HtmlHelper
        {
            get
            {
                return _htmlHelper;
            }
        }

        public ViewContext ViewContext
        {
            get
            {
                return HtmlHelper.ViewContext;
            }
        }

        /// <summary>
        /// HtmlGenerator and ModelExpressionProvider are resolved again on every read rather than
        /// stored.
        /// </summary>
        protected IComponentHtmlGenerator HtmlGenerator
        {
            get
            {
                return this.GetService<IComponentHtmlGenerator>();
            }
        }

        protected ModelExpressionProvider ModelExpressionProvider
        {
            get
            {
                return this.GetService<ModelExpressionProvider>();
            }
        }

        /// <summary>
        /// Resolves from the current request through the ViewContext's GetService extension, so it
        /// needs the helper to be bound to a view.
        /// </summary>
        protected TService GetService<TService>()
        {
            return ViewContext.GetService<TService>();
        }

        public virtual HiddenBuilder Hidden()
        {
            return new HiddenBuilder(new HiddenComponent(_htmlHelper.ViewContext));
        }

        public virtual TextBoxBuilder TextBox()
        {
            return new TextBoxBuilder(new TextBoxComponent(_htmlHelper.ViewContext));
        }

        public virtual TextAreaBuilder TextArea()
        {
            return new TextAreaBuilder(new TextAreaComponent(_htmlHelper.ViewContext));
        }

        public virtual PasswordBuilder Password()
        {
            return new PasswordBuilder(new PasswordComponent(_htmlHelper.ViewContext));
        }

        public virtual RadioBuilder Radio()
        {
            return new RadioBuilder(new RadioComponent(_htmlHelper.ViewContext));
        }

        public virtual CheckBoxBuilder CheckBox()
        {
            return new CheckBoxBuilder(new CheckBoxComponent(_htmlHelper.ViewContext));
        }

        /// <summary>
        /// The text defaults to 'Reset', and the builder gets the binding text 'click: reset'
        /// before it is returned.
        /// </summary>
        public virtual ButtonBuilder ResetButton(string text = "Reset")
        {
            var builder = new ButtonBuilder(new ResetButton(_htmlHelper.ViewContext, text));
            builder.KoBinding("click: reset");
            return builder;
        }

        /// <summary>
        /// The text defaults to 'Submit', and the preset binding text is 'click: create, enable:
        /// canSave'.
        /// </summary>
        public virtual SubmitButtonBuilder SubmitButton(string text = "Submit")
        {
            var builder = new SubmitButtonBuilder(new SubmitButton(_htmlHelper.ViewContext, text));
            builder.KoBinding("click: create, enable: canSave");
            return builder;
        }

        public virtual AutoCompleteBuilder AutoComplete()
        {
            return new AutoCompleteBuilder(new AutoCompleteComponent(_htmlHelper.ViewContext));
        }

        public virtual UploadBuilder Upload()
        {
            return new UploadBuilder(new UploadComponent(_htmlHelper.ViewContext));
        }

        public virtual DatePickerBuilder DatePicker()
        {
            return new DatePickerBuilder(new DatePickerComponent(_htmlHelper.ViewContext));
        }

        public virtual DateTimePickerBuilder DateTimePicker()
        {
            return new DateTimePickerBuilder(new DateTimePickerComponent(_htmlHelper.ViewContext));
        }

        public virtual TimePickerBuilder TimePicker()
        {
            return new TimePickerBuilder(new TimePickerComponent(_htmlHelper.ViewContext));
        }

        public virtual NotificationBuilder Notification()
        {
            return new NotificationBuilder(new NotificationComponent(_htmlHelper.ViewContext));
        }
    }
}
