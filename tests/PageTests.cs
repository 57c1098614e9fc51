/*
 * Checks the example's Mvvm page and the layout around it: the bound inputs, the view-model
 * initializer scripts, the context and component scripts and the input mask, plus a protected link
 * on the home page. Script pulls the body of a script tag out by its id, so one test can compare
 * the same JSON across several scripts.
 */
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace TelreTo.Selmenex.Tests
{
    /// <summary>
    /// The example's Mvvm view and its layout's page helpers.
    /// </summary>
    public class PageTests : IClassFixture<ExampleFactory>
    {
        private readonly ExampleFactory _factory;

        public PageTests(ExampleFactory factory)
        {
            _factory = factory;
        }

        /// <summary>
        /// Returns the text of the script with the given id. It returns an empty string when no
        /// such script exists or its body contains '&lt;'.
        /// </summary>
        private static string Script(string html, string id)
        {
            return Regex.Match(html, "<script id=\"" + id + "\">([^<]*)</script>").Groups[1].Value;
        }

        [Fact]
        public async Task MvvmInputsShowTheModelsValues()
        {
            var html = await _factory.GetPageAsync("/Home/Mvvm");

            Assert.Contains("<label for=\"Name\">Full Name</label>", html);
            Assert.Contains("id=\"Name\" name=\"Name\" type=\"text\" value=\"Ada\" />", html);
            Assert.Contains("<input checked=\"checked\" class=\"required-checkbox custom-control-input\" data-bind=\"checked: isActive\"", html);
            Assert.Contains("\"containerId\":\"content\",\"initialValues\":[\"2\"]", html);
            Assert.Contains("data-bind=\"{ momentDate: birthDate, format: &#x27;L&#x27; }\"", html);
        }

        [Fact]
        public async Task BuildWritesTheViewModelInitializer()
        {
            var html = await _factory.GetPageAsync("/Home/Mvvm");
            var build = Script(html, "build");
            var options = Script(html, "build-options");

            Assert.StartsWith("selmenex.vmInitializer({\"configuration\":{\"formId\":\"personForm\",", build);
            Assert.Contains("\"gridName\":\"people\",", build);
            Assert.Contains("\"events\":{\"gridRowSelected\":\"gridRowSelected\"}},\"properties\":[{", build);
            Assert.Contains("\"name\":\"name\",\"originalName\":\"Name\",\"label\":\"Full Name\"", build);
            Assert.EndsWith(",\"model\":{\"id\":7,\"name\":\"Ada\",\"email\":\"ada@example.com\",\"password\":null,\"note\":null,\"isActive\":true,\"gender\":2,\"birthDate\":\"1990-05-01T00:00:00\",\"cityId\":6,\"phone\":null,\"photo\":null,\"address\":{\"city\":\"Ankara\"}}})", build);
            // The code strips the 23-character prefix and the closing parenthesis. For a build of
            // selmenex.vmInitializer({}), 26 characters long, it starts at 23 and takes 26 - 24 =
            // 2 characters, giving {}.
            var json = build.Substring("selmenex.vmInitializer(".Length, build.Length - "selmenex.vmInitializer()".Length);
            Assert.Equal("selmenex.vmInitializer(" + json + ",onReady)", Script(html, "build-callback"));
            Assert.Equal("var options = " + json + ";", options);
            // The view initializer writes the same script as the build call.
            Assert.Equal(build, Script(html, "view-initializer"));
        }

        [Fact]
        public async Task LayoutHelpersWriteContextScriptsAndComponentScriptsInPlace()
        {
            var html = await _factory.GetPageAsync("/Home/Mvvm");

            // Without a setup action AppName is the entry assembly's name: the test host's here.
            var appName = Assembly.GetEntryAssembly().GetName().Name;
            // The \1 back-reference requires the lang value from the html tag to reappear as the
            // culture argument of createContext.
            Assert.Matches("<html lang=\"([a-z]+)\">(.|\\n)*<script>selmenex\\.createContext\\('" + appName + "', '\\1'\\)</script>", html);
            // The queued script comes after the form and is followed by the container for the
            // component scripts.
            Assert.Matches("</form>(.|\\n)*<script id=\"queued\">console.log\\('queued'\\);</script>\\s*<div id=\"component-scripts\">\\s*<script id=\"component\">", html);
            // The component's script appears exactly once on the page.
            Assert.Single(Regex.Matches(html, "console.log\\('component'\\)"));
            // On the page, the container's id is followed by a quote, so this check only rules out
            // a bare component-scripts tag, whether opening or closing.
            Assert.DoesNotContain("component-scripts>", html);
        }

        [Fact]
        public async Task MaskAndPropertyNameUseUnderscoredIds()
        {
            var html = await _factory.GetPageAsync("/Home/Mvvm");

            // The nested property Address.City becomes the id Address_City.
            Assert.Contains("<input id=\"Address_City\" />", html);
            Assert.Equal("$('#Phone').mask('(999) 999-9999')", Script(html, "mask"));
        }

        [Fact]
        public async Task AProtectedAnchorsValueReadsBackAsItsRouteValues()
        {
            var html = await _factory.GetPageAsync("/");
            var href = Regex.Match(html, "<a href=\"(/Home/Detail/[^\"]+)\">Open</a>").Groups[1].Value;

            Assert.NotEmpty(href);
            // The route values are carried in the protected path segment, so the plain name tab
            // does not appear in the link.
            Assert.DoesNotContain("tab", href);
            // The href is HTML-decoded before it is requested. The response body is exactly the
            // route values read back, written as a query string.
            Assert.Equal("?id=7&tab=x", await _factory.GetPageAsync(WebUtility.HtmlDecode(href)));
        }
    }
}
