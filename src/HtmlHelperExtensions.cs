/*
 * Extension methods that let Razor views emit client-side script and markup: view-model
 * initializer calls, notification scripts, a layout context script, masked-input calls,
 * route-based anchors, and deferred script blocks. The view-model paths build a
 * ViewModelDescriptor from TModel's property definitions, serialize it with the optional model
 * stored under "model", and wrap the JSON in a PrefixJs call. Serializer, expression provider and
 * options are resolved per request from RequestServices. Deferred scripts are stored in
 * HttpContext.Items by Script and written only when RenderScripts runs afterwards in the render
 * order.
 */
namespace TelreTo.Selmenex
{
    using Microsoft.AspNetCore.Html;
    using Microsoft.AspNetCore.Localization;
    using Microsoft.AspNetCore.Mvc.ModelBinding;
    using Microsoft.AspNetCore.Mvc.Razor;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Microsoft.AspNetCore.Routing;
    using Microsoft.Extensions.DependencyInjection;
    using Microsoft.Extensions.Options;
    using Newtonsoft.Json;
    using TelreTo.Contracts;
    using TelreTo.Selmenex.Components;
    using TelreTo.Selmenex.Extensions;
    using TelreTo.Selmenex.Types;
    using TelreTo.Expressions;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq.Expressions;
    using System.Threading.Tasks;

    public static class HtmlHelperExtensions
    {
        /// <summary>
        /// The {0} placeholder receives the serialized view-model descriptor JSON.
        /// </summary>
        private static readonly string VmInitializerScript = Globals.PrefixJs + ".vmInitializer({0})";

        /// <summary>
        /// The {1} placeholder is inserted without quotes, so the callback must be a JavaScript
        /// expression, such as a function name.
        /// </summary>
        private static readonly string VmInitializerScriptWithCallback = Globals.PrefixJs + ".vmInitializer({0},{1})";

        private static readonly string NotificationInitializerScript = Globals.PrefixJs + ".utils.notifyInitializer({0});";

        private static readonly string LayoutContextScript = "window." + Globals.PrefixJs + "Context={0}";

        /// <summary>
        /// Shared by ViewInitializer and Build. The property list is computed by the caller, and
        /// only the choice of wrapper depends on initCallback.
        /// </summary>
        static HtmlString ViewInitializerInternal(IHtmlHelper htmlHelper,
        ViewConfiguration config,
        List<PropertyDefinition> propList,
        object model = null,
        string initCallback = "",
        params string[] excludeProperties)
        {
            var viewModelDescriptor = new ViewModelDescriptor(config,
                propList,
                GetJsonSerializer(htmlHelper.ViewContext));

            IHtmlContent jsonContent;
            // With a model, the descriptor receives a one-entry dictionary keyed "model". Without
            // one, ToJson gets null and the output carries only the descriptor data.
            if (model != null)
            {
                jsonContent = viewModelDescriptor.ToJson(new Dictionary<string, object>
                {
                    ["model"] = model
                });
            }
            else
            {
                jsonContent = viewModelDescriptor.ToJson(null);
            }

            // Picks the two-argument initializer whenever HasValue reports a callback; otherwise
            // the single-argument form is used.
            if (initCallback.HasValue())
            {
                return new HtmlString(string.Format(VmInitializerScriptWithCallback, jsonContent, initCallback));
            }

            return new HtmlString(string.Format(VmInitializerScript, jsonContent));
        }

        public static string GetExpressionNameInternal<TModel, TProperty>(
        ModelExpressionProvider expressionProvider,
        Expression<Func<TModel, TProperty>> expression)
        {
            // Returns the member path of the lambda, for example m => m.Address.City gives
            // "Address.City".
            return expressionProvider.GetExpressionText(expression);
        }

        public static ModelExpressionProvider GetModelExpressionProvider(ViewContext context)
        {
            // GetService returns null when the service is not registered. These resolvers are
            // dereferenced by callers without a check, so the services must be registered.
            return context.HttpContext.RequestServices.GetService<ModelExpressionProvider>();
        }

        public static IJsonSerializer GetJsonSerializer(ViewContext context)
        {
            return context.HttpContext.RequestServices.GetService<IJsonSerializer>();
        }

        public static IComponentHtmlGenerator GetHtmlGenerator(ViewContext context)
        {
            return context.HttpContext.RequestServices.GetService<IComponentHtmlGenerator>();
        }

        public static TelreToSelmenexOptions GetOptions(ViewContext context)
        {
            // Reads the bound options object through IOptions, so TelreToSelmenexOptions must be
            // configured in the container.
            return context.HttpContext.RequestServices.GetService<Microsoft.Extensions.Options.IOptions<TelreToSelmenexOptions>>().Value;
        }

        public static string GetPropertyName<TModel, TProperty>(this IHtmlHelper<TModel> htmlHelper, Expression<Func<TModel, TProperty>> expression)
        {
            // Dots become underscores so the name matches the generated HTML id, for example
            // "Address.City" becomes "Address_City".
            return GetExpressionNameInternal(GetModelExpressionProvider(htmlHelper.ViewContext), expression).Replace('.', '_');
        }

        /// <summary>
        /// for MaskedInput
        /// </summary>
        public static HtmlString MaskedProperty<TModel, TProperty>(
            this IHtmlHelper<TModel> htmlHelper,
            Expression<Func<TModel, TProperty>> expression,
            string mask)
        {
            var htmlPropName = GetExpressionNameInternal(GetModelExpressionProvider(htmlHelper.ViewContext), expression).Replace('.', '_');
            // Produces a script expression, not a script tag: the id selector built from
            // JQueryIdSelectorFormat followed by .mask('mask'), with the mask placed between
            // single quotes as given.
            return new HtmlString(string.Format(Globals.JQueryIdSelectorFormat, htmlPropName) + ".mask('" + mask + "')");
        }

        public static HtmlString Build<TModel>(
            this MvvmComponentFactory<TModel> componentFactory, string initCallback = "", params string[] excludeProperties)
        {
            // Uses the factory's own view context, configuration and model, so the result matches
            // the one passed to SelmenexMvvm.
            var list = typeof(TModel).AsPropertyDefinitionsForViewModel(componentFactory.ViewContext, true, excludeProperties);
            return ViewInitializerInternal(componentFactory.HtmlHelper, componentFactory.ViewConfiguration, list, componentFactory.Model, initCallback, excludeProperties);
        }

        /// <summary>
        /// Performs the same steps as ViewInitializerInternal but returns the raw JSON without the
        /// initializer call, so the caller can embed it in its own script.
        /// </summary>
        public static IHtmlContent BuildOptions<TModel>(
            this MvvmComponentFactory<TModel> componentFactory, params string[] excludeProperties)
        {
            var list = typeof(TModel).AsPropertyDefinitionsForViewModel(componentFactory.ViewContext, true, excludeProperties);
            var model = componentFactory.Model;
            var viewContext = componentFactory.HtmlHelper.ViewContext;
            var viewModelDescriptor = new ViewModelDescriptor(componentFactory.ViewConfiguration,
                list,
                GetJsonSerializer(viewContext));

            IHtmlContent jsonContent;
            if (model != null)
            {
                jsonContent = viewModelDescriptor.ToJson(new Dictionary<string, object>
                {
                    ["model"] = model
                });
            }
            else
            {
                jsonContent = viewModelDescriptor.ToJson(null);
            }

            return jsonContent;
        }

        /// <summary>
        /// Renders the view model and related infos on client side
        /// </summary>
        public static HtmlString ViewInitializer<TModel>(
            this IHtmlHelper<TModel> htmlHelper,
            ViewConfiguration config,
            object model = null,
            string initCallback = "",
            params string[] excludeProperties)
        {
            // Properties come from TModel while model is an untyped object, so the serialized
            // "model" entry is whatever value is passed, not necessarily a TModel.
            var list = typeof(TModel).AsPropertyDefinitionsForViewModel(htmlHelper.ViewContext, true, excludeProperties);
            return ViewInitializerInternal(htmlHelper, config, list, model, initCallback, excludeProperties);
        }

        public static ComponentFactory<TModel> Selmenex<TModel>(this IHtmlHelper<TModel> htmlHelper)
        {
            return new ComponentFactory<TModel>(htmlHelper);
        }

        public static MvvmComponentFactory<TModel> SelmenexMvvm<TModel>(
            this IHtmlHelper htmlHelper,
            ViewConfiguration ViewConfiguration, TModel model = default)
        {
            // Metadata is looked up for TModel, and the ModelExplorer pairs it with the model
            // value (default when omitted) for the components the factory creates.
            var md = htmlHelper.MetadataProvider.GetMetadataForType(typeof(TModel));
            var modelExplorer = new ModelExplorer(htmlHelper.MetadataProvider, md, model);
            return new MvvmComponentFactory<TModel>(htmlHelper, ViewConfiguration, modelExplorer, model);
        }

        public static ComponentFactory Selmenex(this IHtmlHelper htmlHelper)
        {
            return new ComponentFactory(htmlHelper);
        }

        public static IHtmlContent ProtectedAnchor(
        this IHtmlHelper htmlHelper,
        string innerText,
        string action,
        string controller,
        object routeValues,
        object htmlAttributes = null)
        {
            // The href comes from the action, controller and route values, resolved against the
            // current view context.
            var href = new NavigateDescriptor(action, controller, routeValues, true).CreateUrl(htmlHelper.ViewContext);
            var builder = new TagBuilder("a");
            var dictionary = new RouteValueDictionary(htmlAttributes);
            // RouteValueDictionary turns an anonymous object's properties into attribute pairs.
            // Merge with true lets these values replace existing ones.
            builder.Attributes.Merge(dictionary, true);
            builder.Attributes.Add("href", href);
            // Text that IsHtmlString accepts is appended as raw markup; anything else goes through
            // Append, which HTML-encodes it.
            if (innerText.IsHtmlString())
            {
                builder.InnerHtml.AppendHtml(innerText);
            }
            else
            {
                builder.InnerHtml.Append(innerText);
            }

            return builder;
        }

        /// <summary>
        /// Uses Notification if exists
        /// </summary>
        public static IHtmlContent UseNotification(this IHtmlHelper htmlHelper)
        {
            // Returns null when ViewBag is null, an empty HtmlString when no Notification is set,
            // and otherwise a script tag.
            if (htmlHelper.ViewBag != null)
            {
                HtmlString result = new HtmlString(string.Empty);
                var scriptTag = new TagBuilder("script");
                if (htmlHelper.ViewBag.Notification != null)
                {
                    NotificationResult notification;
                    var ntObj = htmlHelper.ViewBag.Notification;
                    // A string is treated as JSON for NotificationResult; any other object is cast
                    // with as, which yields null for other types.
                    if (ntObj.GetType() == typeof(string))
                    {
                        var ntStr = htmlHelper.ViewBag.Notification as string;
                        notification = JsonConvert.DeserializeObject<NotificationResult>(ntStr);
                    }
                    else
                    {
                        notification = htmlHelper.ViewBag.Notification as NotificationResult;
                    }

                    // A NotificationResult is re-serialized through the registered serializer's
                    // SerializeCamelCase before being placed in the initializer call.
                    if (notification != null)
                    {
                        var serializer = GetJsonSerializer(htmlHelper.ViewContext);
                        result = new HtmlString(string.Format(NotificationInitializerScript, serializer.SerializeCamelCase(notification)));
                        scriptTag.InnerHtml.AppendHtml(result);
                        return scriptTag;
                    }

                    // Reached when the cast or the deserialization gave null. The raw ViewBag
                    // value is then formatted into the call through its string conversion.
                    result = new HtmlString(string.Format(NotificationInitializerScript, htmlHelper.ViewBag.Notification));
                    scriptTag.InnerHtml.AppendHtml(result);
                    return scriptTag;
                }

                return result;
            }

            return null;
        }

        /// <summary>
        /// creates the base context such as js app name on layout page
        /// </summary>
        public static IHtmlContent CreateSelmenexContext(this IHtmlHelper htmlHelper)
        {
            var options = GetOptions(htmlHelper.ViewContext);
            // App name and culture are both placed inside single quotes in a literal
            // selmenex.createContext call.
            return new HtmlString(string.Format("<script>selmenex.createContext('{0}', '{1}')</script>",
                options.AppName, htmlHelper.Culture()));
        }

        public static string Culture(this IHtmlHelper htmlHelper)
        {
            // The request culture feature supplies the full UI culture name, for example "en-US".
            // The fallback gives only the two-letter language of the current culture, for example
            // "en", so the format differs between the branches.
            var feature = htmlHelper.ViewContext.HttpContext.Features.Get<IRequestCultureFeature>();
            if (feature != null)
            {
                return feature.RequestCulture.UICulture.Name;
            }

            return CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
        }

        public static HtmlString Script(this IHtmlHelper htmlHelper, Func<dynamic, HelperResult> template)
        {
            // A GUID suffix gives each call its own key, so several Script blocks in one request
            // never overwrite each other. Returning empty means the call site renders nothing.
            htmlHelper.ViewContext.HttpContext.Items["_script_" + Guid.NewGuid().ToString()] = template;
            return HtmlString.Empty;
        }

        public static HtmlString RenderScripts(this IHtmlHelper htmlHelper)
        {
            // Items keys may be of any type, so each is converted with ToString before the prefix
            // test. Output order follows the Items enumeration.
            foreach (var key in htmlHelper.ViewContext.HttpContext.Items.Keys)
            {
                if (key.ToString().StartsWith("_script_"))
                {
                    var template = htmlHelper.ViewContext.HttpContext.Items[key] as Func<dynamic, HelperResult>;
                    if (template != null)
                    {
                        // Each template is invoked with null as its item and written straight to
                        // the view writer. Entries are not removed, so a second call writes them
                        // again.
                        htmlHelper.ViewContext.Writer.Write(template(null));
                    }
                }
            }

            return HtmlString.Empty;
        }

        public static async Task RenderComponentsScriptsAsync(this IHtmlHelper htmlHelper)
        {
            // Writes nothing when the key is absent or its value is not a List<string>. Otherwise
            // the scripts are concatenated with no separator.
            if (htmlHelper.ViewContext.HttpContext.Items.TryGetValue(ComponentScriptsTagHelper.ScriptsDictionaryKey, out object obj))
            {
                var scripts = obj as List<string>;
                if (scripts != null)
                {
                    await htmlHelper.ViewContext.Writer.WriteAsync(string.Join(string.Empty, scripts));
                }
            }
        }
    }
}
