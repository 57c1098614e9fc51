/*
 * Checks the library's services as resolved from the example app's container or from bare service
 * collections. The URL generator is run against a hand-built action context so that plain, routed,
 * explicit and protected URLs can be compared with fixed paths. Other tests round-trip the data
 * protector and compressor, confirm that protection writes its keys to the registered XML
 * repository, and check what each registration extension adds. A composer registered with
 * AddComposers is then found or not found through the action context.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Abstractions;
using Microsoft.AspNetCore.Mvc.Routing;
using Microsoft.AspNetCore.Routing;
using Microsoft.AspNetCore.DataProtection.Repositories;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using System;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using TelreTo.Contracts;
using TelreTo.Selmenex.Example.Models;
using TelreTo.Selmenex.Extensions;
using Xunit;

namespace TelreTo.Selmenex.Tests
{
    public class ServiceTests : IClassFixture<ExampleFactory>
    {
        private readonly ExampleFactory _factory;

        public ServiceTests(ExampleFactory factory)
        {
            _factory = factory;
        }

        /// <summary>
        /// Sets the scheme and host that full URLs are built from, and attaches an endpoint, so the
        /// generator and URL helper have a request to work against.
        /// </summary>
        private ActionContext CreateActionContext(IServiceProvider services)
        {
            var httpContext = new DefaultHttpContext { RequestServices = services };
            httpContext.Request.Scheme = "http";
            httpContext.Request.Host = new HostString("example.test");
            httpContext.SetEndpoint(new Endpoint(null, null, "test"));
            return new ActionContext(httpContext, new RouteData(), new ActionDescriptor());
        }

        [Fact]
        public void UrlGeneratorResolvesUrlsRoutesActionsAndProtectedValues()
        {
            using var scope = _factory.Services.CreateScope();
            var context = CreateActionContext(scope.ServiceProvider);
            var generator = scope.ServiceProvider.GetRequiredService<IUrlGeneratorHelper>();
            var protector = scope.ServiceProvider.GetRequiredService<IDataProtectorProvider>();
            // Route values go into the route named Upload, giving the files path rather than a
            // controller and action path.
            var routed = new NavigateDescriptor("Upload", null, new { folder = "photos" });
            routed.RouteName = "Upload";
            // An explicit Url is used in place of the action and controller, with the leading
            // tilde resolved to the app root.
            var withUrl = new NavigateDescriptor("Detail", "Home") { Url = "~/x" };
            // The last argument marks the route values for protection; the null tab value is
            // dropped, so only id is protected.
            var isProtected = new NavigateDescriptor("Detail", "Home", new { id = 7, tab = (string)null }, true);

            Assert.Equal("/x", generator.Generate(context, withUrl));
            Assert.Equal("/files/photos/upload", generator.Generate(context, routed));
            Assert.Equal("/Home/Detail/3", generator.Generate(context, new NavigateDescriptor("Detail", "Home", new { id = 3 })));
            // By default the protected values become one URL-encoded path segment after the
            // action.
            var protectedPath = generator.Generate(context, isProtected);
            Assert.StartsWith("/Home/Detail/", protectedPath);
            Assert.Equal("?id=7", protector.Unprotect(WebUtility.UrlDecode(protectedPath.Substring("/Home/Detail/".Length))));
            // Passing true moves the same protected payload into a qp query parameter instead.
            var raw = generator.Generate(context, isProtected, true);
            Assert.StartsWith("/Home/Detail?qp=", raw);
            Assert.Equal("?id=7", protector.Unprotect(WebUtility.UrlDecode(raw.Substring("/Home/Detail?qp=".Length))));
            Assert.Equal("/y", generator.Generate(context, "~/y"));
            Assert.Equal("http://example.test/z", generator.GenerateFullUrl(context, "z"));
            var urlHelper = scope.ServiceProvider.GetRequiredService<IUrlHelperFactory>().GetUrlHelper(context);
            // With false, BaseUrl leaves the scheme off and returns host plus path.
            Assert.Equal("example.test/z", urlHelper.BaseUrl(context, false, "z"));
        }

        [Fact]
        public void ProtectorRoundTripsAndRefusesAForgedPayload()
        {
            var protector = _factory.Services.GetRequiredService<IDataProtectorProvider>();

            var payload = protector.Protect("?id=7");

            Assert.Equal("?id=7", protector.Unprotect(payload));
            // Replacing the last four characters breaks the payload, and Unprotect must throw
            // instead of returning text.
            Assert.ThrowsAny<CryptographicException>(() => protector.Unprotect(payload.Substring(0, payload.Length - 4) + "AAAA"));
            // A fixed string and its Base64 form are checked in both directions, so the conversion
            // must stay stable.
            Assert.Equal("xZ9pZWs=", protector.ToBase64("şiek"));
            Assert.Equal("şiek", protector.FromBase64("xZ9pZWs="));
        }

        [Fact]
        public void DataProtectionKeepsItsKeysInTheRegisteredRepository()
        {
            var repository = _factory.Services.GetRequiredService<IXmlRepository>();

            // Protecting once makes the key ring create a key, which must then appear as a key
            // element in the repository.
            _factory.Services.GetRequiredService<IDataProtectorProvider>().Protect("x");

            Assert.Contains(repository.GetAllElements(), x => x.Name.LocalName == "key");
        }

        [Fact]
        public async Task CompressorRoundTripsSyncAndAsync()
        {
            var compressor = _factory.Services.GetRequiredService<ICompressor>();
            // One word repeated 100 times compresses well, so the output is expected to be shorter
            // than the input.
            var input = Encoding.UTF8.GetBytes(string.Concat(Enumerable.Repeat("selmenex ", 100)));

            var compressed = compressor.Compress(input);
            var compressedAsync = await compressor.CompressAsync(input);

            // The output starts with the GZip signature bytes, so the compressor writes GZip.
            Assert.Equal(new byte[] { 0x1f, 0x8b }, compressed.Take(2));
            Assert.True(compressed.Length < input.Length);
            // Output from each path is decompressed by the other, so sync and async produce
            // compatible streams.
            Assert.Equal(input, compressor.DeCompress(compressedAsync));
            Assert.Equal(input, await compressor.DeCompressAsync(compressed));
        }

        [Fact]
        public void RegistrationTakesASetupActionOrNamesTheAppAfterTheEntryAssembly()
        {
            var withSetup = new ServiceCollection();
            withSetup.AddTelreToSelmenex(o => o.AppName = "Demo");
            var withoutSetup = new ServiceCollection();
            withoutSetup.AddTelreToSelmenex();
            var shared = new ServiceCollection();
            shared.AddTelreTo();

            Assert.Equal("Demo", withSetup.BuildServiceProvider().GetRequiredService<IOptions<TelreToSelmenexOptions>>().Value.AppName);
            // With no setup action, AppName falls back to the entry assembly's name.
            Assert.Equal(Assembly.GetEntryAssembly().GetName().Name, withoutSetup.BuildServiceProvider().GetRequiredService<IOptions<TelreToSelmenexOptions>>().Value.AppName);
            Assert.Contains(withSetup, x => x.ServiceType == typeof(IComponentHtmlGenerator));
            Assert.Contains(shared, x => x.ServiceType == typeof(IUrlGeneratorHelper));
            Assert.DoesNotContain(shared, x => x.ServiceType == typeof(IComponentHtmlGenerator));
            Assert.Throws<ArgumentNullException>(() => shared.AddComposers(null));
        }

        [Fact]
        public void ComposerInvokerIsNullWhenNoComposerIsMapped()
        {
            var services = new ServiceCollection();
            services.AddComposers(r => r.CreateMap<PersonModel, PersonComposer>());
            var mapped = CreateActionContext(services.BuildServiceProvider());
            var person = new PersonModel { Name = " Ada " };

            // The returned delegate runs the mapped composer on the model in place, which trims
            // the name.
            mapped.TryGetComposerInvoker<PersonModel>()(person);

            Assert.Equal("Ada", person.Name);
            Assert.Null(mapped.TryGetComposerInvoker<AddressModel>());
        }
    }
}
