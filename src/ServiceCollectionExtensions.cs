/*
 * Registers the toolkit's services in dependency injection. AddTelreToSelmenex is the full
 * entry point: it runs the shared registration, then either applies caller-supplied options or
 * registers defaults named after the entry assembly, and finally adds components. AddComposers is
 * called separately and hands a ComposerRegistrar to the application so it can map models to
 * composers.
 */
using Microsoft.AspNetCore.DataProtection;
using Microsoft.AspNetCore.DataProtection.KeyManagement;
using Microsoft.AspNetCore.DataProtection.Repositories;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Infrastructure;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Options;
using TelreTo.Selmenex.Components.Extensions;
using TelreTo.Selmenex.Helpers;
using TelreTo.Selmenex.Providers;
using TelreTo.Expressions;
using System;
using System.Reflection;

namespace TelreTo.Selmenex
{
    public static class ServiceCollectionExtensions
    {
        private static void AddTelreToInternal(this IServiceCollection services)
        {
            services.AddOptions();
            // Dependencies that TelreTo requires.
            services.AddDataProtection();

            services.AddMemoryCache();
            services.AddTelreToExpressions();

            // TryAdd registers a service only when none of that type exists yet, so an application
            // that registers its own implementation before calling this keeps it.
            services.TryAddScoped<IUrlGeneratorHelper, UrlGeneratorHelper>();
            services.TryAddSingleton<IHttpContextAccessor, HttpContextAccessor>();
            services.TryAddSingleton<IActionContextAccessor, ActionContextAccessor>();
            services.TryAddSingleton<IDataProtectorProvider, DefaultDataProtectorProvider>();
            services.TryAddSingleton<ICompressor, DefaultGZipCompressor>();
            services.TryAddSingleton<IXmlRepository, XmlRepositoryProvider>();
            // Data protection reads its key store from its options, not from the container.
            services.AddOptions<KeyManagementOptions>()
                    .Configure<IXmlRepository>((options, repository) => options.XmlRepository = repository);
        }

        public static void AddTelreTo(this IServiceCollection services)
        {
            services.AddTelreToInternal();
        }

        public static void AddTelreToSelmenex(this IServiceCollection services, Action<TelreToSelmenexOptions> setup = null)
        {
            services.AddTelreTo();
            // With setup, the Configure pattern builds the options, so AppName stays null unless
            // setup assigns it. Without setup, a ready-made singleton is registered instead.
            if (setup != null)
            {
                services.Configure(setup);
            }
            else
            {
                // Falls back to "App" if reading the entry assembly name throws. GetEntryAssembly
                // can return null in some hosts, which throws here and is caught.
                string appName = "App";
                try
                {
                    appName = Assembly.GetEntryAssembly().GetName().Name;
                }
                catch (Exception) { }
                services.AddSingleton(Options.Create(new TelreToSelmenexOptions()
                {
                    AppName = appName
                }));
            }

            services.AddComponents();
        }

        public static void AddComposers(this IServiceCollection services, Action<ComposerRegistrar> setup)
        {
            if (setup == null)
            {
                // A null setup fails fast rather than registering nothing.
                throw new ArgumentNullException(nameof(setup));
            }

            var registrar = new ComposerRegistrar(services);
            setup(registrar);
        }
    }
}
