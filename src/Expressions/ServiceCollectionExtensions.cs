/*
 * Registers the JSON serializer and the script helper as singletons; TryAdd keeps any earlier
 * registration, so an app that registers its own first keeps it.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace TelreTo.Expressions
{
    public static class ExpressionsServiceCollectionExtensions
    {
        public static void AddTelreToExpressions(this IServiceCollection services)
        {
            services.TryAddSingleton<IJsonSerializer, DefaultJsonSerializer>();
            services.TryAddSingleton<IJavaScriptHelper, DefaultJavaScriptHelper>();
        }
    }
}
