using System.Threading.Tasks;
using Xunit;

namespace TelreTo.Selmenex.Tests
{
    public class TextInputTests : IClassFixture<ExampleFactory>
    {
        private readonly ExampleFactory _factory;

        public TextInputTests(ExampleFactory factory)
        {
            _factory = factory;
        }

        [Fact]
        public async Task IndexRendersTheTextBoxAndItsInitScript()
        {
            var html = await _factory.GetPageAsync("/");

            Assert.Contains("id=\"Name\" name=\"Name\" type=\"text\" value=\"Ada\"", html);
            Assert.Contains("<script>jQuery(function(){ jQuery('#Name').selmenexTextBox(", html);
        }
    }
}
