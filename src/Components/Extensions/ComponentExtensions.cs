/*
 * Registers the shared HTML generator and turns grid and autocomplete data sources into script
 * text. Both Stringfy methods build a JavaScript object literal by concatenation, with unquoted
 * keys, single-quoted strings and inline functions. The result is therefore meant to be embedded
 * as script, not parsed as JSON. Values are inserted into that text as they stand.
 */
using Microsoft.Extensions.DependencyInjection;
using TelreTo.Selmenex.Components.AutoComplete;
using TelreTo.Expressions;
using TelreTo.Selmenex.Types;
using System.Linq;
using System.Text;

namespace TelreTo.Selmenex.Components.Extensions
{
    public static class ComponentExtensions
    {
        /// <summary>
        /// A singleton registration means one generator instance serves every request for the
        /// application's lifetime.
        /// </summary>
        public static void AddComponents(this IServiceCollection services)
        {
            services.AddSingleton<IComponentHtmlGenerator, ComponentHtmlGenerator>();
        }

        /// <summary>
        /// The request data function it writes sets d.metadata to the given string, then adds one
        /// property per extra parameter.
        /// </summary>
        public static string Stringfy(this GridDataSource dataSource, string metadata, IJsonSerializer serializer, IDataProtectorProvider protector)
        {
            var sb = new StringBuilder();
            sb.Append("{");

            sb.Append("type: '" + dataSource.SourceType.ToString() + "',");
            sb.Append("url: '" + dataSource.Url + "',");
            sb.Append("requestHttpMethod: '" + dataSource.RequestHttpMethod + "',");
            var funcBuilder = new StringBuilder();
            funcBuilder.Append("function(d) { ");
            funcBuilder.Append("d.metadata = '" + metadata + "';");
            if (dataSource.ExtraParams.Any())
            {
                foreach (var extraParam in dataSource.ExtraParams)
                {
                    // Client handler values are written bare, as a script expression. Every other
                    // value is stringified and single-quoted, so key "year" with value 5 gives
                    // d.year = '5';.
                    var handlerDescriptor = extraParam.Value as ClientHandlerDescriptor;
                    if (handlerDescriptor != null)
                    {
                        funcBuilder.Append("d." + extraParam.Key + " = " + handlerDescriptor.HandlerName + ";");
                    }
                    else
                    {
                        funcBuilder.Append("d." + extraParam.Key + " = '" + extraParam.Value.ToString() + "';");
                    }
                }
            }

            funcBuilder.Append("},");
            sb.Append("data: " + funcBuilder.ToString());

            sb.Append("}");

            return sb.ToString();
        }

        public static string Stringfy(this AutoCompleteDataSource dataSource, 
            string elementName, 
            IJsonSerializer serializer,
            string cascadeFrom = "",
            string beforeSendHandler = "",
            bool cache = false)
        {
            var sb = new StringBuilder();
            sb.Append("{");
            sb.Append("dataType: 'json',");
            sb.Append("method: 'GET',");
            sb.Append("url: '" + dataSource.Url + "',");
            if (!string.IsNullOrEmpty(beforeSendHandler))
            {
                sb.Append("beforeSend: " + beforeSendHandler + ",");
            }

            sb.Append("type: '" + dataSource.SourceType.ToString() + "',");
            // A null delay falls back to 250.
            sb.Append($"delay: {dataSource.Delay ?? 250},");

            sb.Append("data: function(params) { var obj = {");
            // When the widget passes no term or page, text falls back to an empty string and
            // length to 30.
            sb.Append("text: params.term || '',");
            sb.Append("length: params.page || 30");
            if (dataSource.QueryParameters.Any())
            {
                sb.Append(",");
                foreach (var queryParam in dataSource.QueryParameters)
                {
                    // Each query parameter's handler is called when the data function runs, so its
                    // current value is read on every request.
                    sb.Append(queryParam.Key + ": " + queryParam.Value.HandlerName.ToString() + "(),");
                }
            }

            sb.Append("};");
            if (!string.IsNullOrEmpty(cascadeFrom))
            {
                // With a cascade parent, the last selected id of that autocomplete is sent as
                // parentId. When nothing is selected there, parentId is left out.
                sb.Append("var ids = selmenex.utils.getAutoCompleteItemsId('" + cascadeFrom + "');" + "if (ids && ids.length > 0){obj.parentId = _.last(ids);}");
            }

            sb.Append("return selmenex.utils.toQueryString(obj, ''); " + "},");
            // Pages are taken as 30 items long: on page 2 with recordsTotal 75, 2 * 30 = 60 < 75,
            // so more results are reported.
            sb.Append("processResults: function (result, params) { " + "params.page = params.page || 1; return { results: result.data, pagination: { more: (params.page * 30) < result.recordsTotal } }; },");
            var cacheVal = cache ? "true" : "false"; 
            sb.Append("cache:" + cacheVal);
            sb.Append("}");
            return sb.ToString();
        }
    }
}
