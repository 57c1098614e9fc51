/*
 * Drives validation results through the example app and checks how results, toasts and model-state
 * errors are built. Two tests post a form to the save action and read the JSON reply. One test
 * checks each result state's title, colour, position and toast settings, and one turns a model
 * state carrying three kinds of error into messages, validation results, serialized errors and an
 * invalid JSON result. The shared factory fixture supplies the running app.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using TelreTo.Selmenex.Enums;
using TelreTo.Selmenex.Example.Models;
using TelreTo.Selmenex.Extensions;
using Xunit;

namespace TelreTo.Selmenex.Tests
{
    public class ResultTests : IClassFixture<ExampleFactory>
    {
        private readonly ExampleFactory _factory;

        public ResultTests(ExampleFactory factory)
        {
            _factory = factory;
        }

        /// <summary>
        /// Posts Name with IsActive fixed to true and parses the whole reply body as one JSON
        /// object, so the action is expected to answer with JSON whether or not the post is valid.
        /// </summary>
        private async Task<JObject> PostAsync(string name)
        {
            var form = new FormUrlEncodedContent(new Dictionary<string, string> { ["Name"] = name, ["IsActive"] = "true" });
            var response = await _factory.CreateClient().PostAsync("/Home/Save", form);
            return JObject.Parse(await response.Content.ReadAsStringAsync());
        }

        [Fact]
        public async Task AnInvalidPostAnswersWithTheFieldsDisplayNames()
        {
            var result = await PostAsync("");

            // An empty name fails validation: state is read as the number 3, while resultState
            // comes back as the lowercase string.
            Assert.Equal(("Error!", "Invalid", 3, "error", false), ((string)result["title"], (string)result["content"], (int)result["state"], (string)result["resultState"], (bool)result["isValid"]));
            Assert.Equal("top-full-width", (string)result["position"]);
            // The validation name is the model's display name, not the posted field key Name.
            Assert.Equal("Full Name", (string)result["validations"][0]["name"]);
            Assert.Equal("The Full Name field is required.", (string)result["validations"][0]["messages"][0]);
        }

        [Fact]
        public async Task AValidPostRunsTheMappedComposer()
        {
            // The surrounding spaces are there to show the mapped composer trimming the name
            // before the result is returned.
            var result = await PostAsync("  Ada  ");

            Assert.True((bool)result["isValid"]);
            Assert.Equal("Ada", (string)result["result"]["name"]);
        }

        [Fact]
        public void WebResultsTakeTitleToastAndColorFromTheirState()
        {
            var success = new WebResult();
            // The passed duration of 2000 is expected to give way to 0, and the error toast gets a
            // close button instead of a timeout.
            var error = new WebResult(resultState: ResultState.Error, duration: 2000);
            var warning = new WebResult(content: "w", resultState: ResultState.Warning);
            var info = new NotificationResult("", state: ResultState.Info);

            Assert.Equal(("Success", "top-full-width", 3500, true, "#739E73"), (success.Title, success.Position, success.Duration, success.IsValid, success.Color));
            Assert.Equal(new Dictionary<string, object> { ["positionClass"] = "top-full-width", ["progressBar"] = true, ["timeOut"] = 3500 }, success.Properties);
            Assert.Equal(("Error!", 0, false, "#A90329", "error"), (error.Title, error.Duration, error.IsValid, error.Color, error.ResultState));
            Assert.Equal(new Dictionary<string, object> { ["positionClass"] = "top-full-width", ["closeButton"] = true, ["extendedTimeOut"] = 0, ["timeOut"] = 0 }, error.Properties);
            Assert.Equal(("Warning!", "#C79121"), (warning.Title, warning.Color));
            Assert.Equal(("Info", "toastr", "top-right", "#A90329"), (info.Title, info.Type, info.Position, info.Color));
            Assert.Equal("Saved", new WebResult("Saved").Title);
            // The lookup uses a different case from the stored timeOut key, so the assertion
            // expects Properties to ignore key case.
            Assert.True(success.Properties.ContainsKey("TIMEOUT"));
            Assert.False(new WebResult(validations: new List<ModelValidationResult> { new ModelValidationResult() }).IsValid);
            Assert.True(new WebResult(content: "<b>x</b>").HtmlContains);
            // A lone line break is not expected to count as HTML content.
            Assert.False(new WebResult(content: "<br>").HtmlContains);
            info.SetType(NotificationType.MessageBox);
            Assert.Equal("messagebox", info.Type);
        }

        /// <summary>
        /// Holds a field message, a field exception with no message, and a model-level error under
        /// the empty key.
        /// </summary>
        private static ModelStateDictionary InvalidState()
        {
            var modelState = new ModelStateDictionary();
            modelState.AddModelError("Name", "Required");
            modelState.TryAddModelException("Email", new InvalidOperationException("<bad>"));
            modelState.AddModelError("", "Whole model");
            return modelState;
        }

        [Fact]
        public void ModelStateBecomesMessagesValidationsAndResults()
        {
            var modelState = InvalidState();

            // Each message is key, colon, text; the empty model-level key sorts first, and the
            // exception's own message text is used.
            Assert.Equal(new[] { ":Whole model", "Name:Required", "Email:<bad>" }, modelState.GetModelStateErrorMessages());
            // The model-level error is left out and the exception text is HTML-encoded.
            Assert.Equal(new[] { ("Name", "Required"), ("Email", "&lt;bad&gt;") }, modelState.AsValidationResult().Select(x => (x.Name, x.AllMessages)));
            Assert.Equal(new[] { "Full Name", "E-mail" }, modelState.AsValidationResult<PersonModel>().Select(x => x.Name));
            // The exception-only Email error serializes as an empty string until a value is posted
            // for that key.
            Assert.Equal("{\"\":{\"errors\":[\"Whole model\"]},\"Name\":{\"errors\":[\"Required\"]},\"Email\":{\"errors\":[\"\"]}}", JsonConvert.SerializeObject(modelState.SerializeErrors()));

            // A posted value whose error has no message gets the fallback message.
            modelState.SetModelValue("Email", "x", "x");
            Assert.Equal("[\"Value not valid for property\"]", JsonConvert.SerializeObject(((Dictionary<string, Dictionary<string, object>>)modelState.SerializeErrors())["Email"]["errors"]));

            var result = (WebResult)((JsonResult)modelState.AsInvalidWebResult()).Value;
            // Only the two field errors become validations, matching the count from
            // AsValidationResult.
            Assert.Equal(("Error!", "Invalid", ResultState.Error, "top-full-width", 2), (result.Title, result.Content, result.State, result.Position, result.Validations.Count));
        }
    }
}
