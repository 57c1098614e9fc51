/*
 * Renders the example app's home page and checks the exact markup of three file upload inputs.
 * Each input is followed by a script that starts the upload plugin with its settings as JSON, or,
 * in the binding form, those settings are HTML-encoded inside a data-bind attribute. The tests
 * compare whole strings, so attribute order, JSON key order and number formats are all fixed.
 */
using System.Threading.Tasks;
using Xunit;

namespace TelreTo.Selmenex.Tests
{
    public class UploadTests : IClassFixture<ExampleFactory>
    {
        private readonly ExampleFactory _factory;

        public UploadTests(ExampleFactory factory)
        {
            _factory = factory;
        }

        [Fact]
        public async Task UploadForWritesTheFileInputAndItsSettings()
        {
            var html = await _factory.GetPageAsync("/");

            // Save and Remove are resolved from the named routes; Image | Document allows both lists.
            Assert.Contains("<input id=\"Photo\" multiple=\"multiple\" name=\"Photo\" type=\"file\" /><script>jQuery(function(){ jQuery('#Photo').selmenexUpload({\"selector\":\"#Photo\",\"multiple\":true,\"enabled\":true,"
                + "\"async\":{\"saveUrl\":\"/files/photos/upload\",\"removeUrl\":\"/files/delete\",\"autoUpload\":true},"
                + "\"files\":[{\"extension\":\"pdf\",\"name\":\"cv.pdf\",\"size\":2048.0}],"
                + "\"allowedExtensions\":[\"png\",\"jpg\",\"jpeg\",\"gif\",\"tiff\",\"tif\",\"txt\",\"doc\",\"docx\",\"pdf\",\"ppt\",\"pptx\",\"xls\",\"xlsx\"],"
                + "\"maxSize\":1048576}); });</script>", html);
        }

        [Fact]
        public async Task PlainUrlsAreUsedWhenNoRouteIsSetAndADisabledUploadSaysSo()
        {
            var html = await _factory.GetPageAsync("/");

            // Without route names, the save and remove URLs come from action and controller; a
            // disabled upload writes the disabled attribute and enabled false, and omits the file
            // and extension lists.
            Assert.Contains("<input disabled=\"disabled\" id=\"files\" name=\"files\" type=\"file\" /><script>jQuery(function(){ jQuery('#files').selmenexUpload({\"selector\":\"#files\",\"multiple\":false,\"enabled\":false,"
                + "\"async\":{\"saveUrl\":\"/Home/Save\",\"removeUrl\":\"/Home/Delete\",\"autoUpload\":false}}); });</script>", html);
        }

        [Fact]
        public async Task TheBindingFormPutsNameAndTemplateIntoDataBindOnce()
        {
            var html = await _factory.GetPageAsync("/");

            // In the binding form no script is written: the settings JSON sits HTML-encoded in
            // data-bind, carrying the name and template entries alongside the usual keys.
            Assert.Contains("<input data-bind=\"selmenexUpload: {&quot;selector&quot;:&quot;#Photo&quot;,&quot;multiple&quot;:false,&quot;enabled&quot;:true,&quot;templateId&quot;:&quot;photoTemplate&quot;,&quot;name&quot;:&quot;Photo&quot;,&quot;templateFor&quot;:&quot;photoTemplate&quot;}\" id=\"Photo\" name=\"Photo\" type=\"file\" />\n</div>", html);
        }
    }
}
