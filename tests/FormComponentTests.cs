/*
 * Renders the example's home page through the shared in-memory host and checks the exact markup
 * and startup scripts that form components write: text inputs, checkables, buttons, pickers,
 * auto-completes, labels and notifications. Most tests fetch the page through
 * ExampleFactory.GetPageAsync, which also asserts a 200 status, and compare whole HTML fragments
 * with Assert.Contains. Where a value differs between hosts or runs, such as the culture or a
 * generated id, Assert.Matches uses a regular expression instead. One test builds a
 * ComponentFactory directly, with no request, to check argument validation.
 */
using System;
using System.Threading.Tasks;
using TelreTo.Selmenex.Components;
using TelreTo.Selmenex.Components.Button;
using TelreTo.Selmenex.Example.Models;
using Xunit;

namespace TelreTo.Selmenex.Tests
{
    /// <summary>
    /// The form components of the example's Index view, rendered for Ada (active, female, born 1990-05-01).
    /// </summary>
    public class FormComponentTests : IClassFixture<ExampleFactory>
    {
        /// <summary>
        /// xUnit creates one host for the whole class through IClassFixture and hands it to each
        /// test's constructor, so the tests in this class send their requests to the same running
        /// app.
        /// </summary>
        private readonly ExampleFactory _factory;

        public FormComponentTests(ExampleFactory factory)
        {
            _factory = factory;
        }

        [Fact]
        public async Task TextInputsTakeTheirNamesAndValuesFromTheModel()
        {
            var html = await _factory.GetPageAsync("/");

            // Contains compares the whole fragment, so the attributes must appear in the
            // alphabetical order shown. The data-val pair comes from the property's required rule
            // and its message, and the startup script follows the tag directly; a change to any
            // attribute, its order or the message fails the match.
            Assert.Contains("<input class=\"form-control\" data-bind=\"selmenexValue: name\" data-val=\"true\" data-val-required=\"The Full Name field is required.\" id=\"Name\" name=\"Name\" type=\"text\" value=\"Ada\" /><script>jQuery(function(){ jQuery('#Name').selmenexTextBox({\"selector\":\"#Name\"}); });</script>", html);
            Assert.Contains("<textarea class=\"form-control\" data-bind=\"selmenexValue: note\" id=\"Note\" name=\"Note\">", html);
            // The password input's expected markup has no value attribute, unlike the text inputs
            // above.
            Assert.Contains("<input data-bind=\"{ selmenexValue: password }\" id=\"Password\" name=\"Password\" type=\"password\" />", html);
            Assert.Contains("<input data-bind=\"{ efaValue: id }\" data-val=\"true\" data-val-required=\"The Id field is required.\" id=\"Id\" name=\"Id\" type=\"hidden\" value=\"7\" />", html);
            // These fragments start at the id attribute, so any attributes written before it are
            // not checked. Ending each one at <script> shows that the input is followed directly
            // by its own startup script.
            Assert.Contains("id=\"search\" name=\"search\" type=\"text\" value=\"ada\" /><script>", html);
            Assert.Contains("<input data-bind=\"{ efaValue: token }\" id=\"token\" name=\"token\" type=\"hidden\" value=\"abc\" /><script>", html);
            Assert.Contains("<input data-bind=\"{ selmenexValue: pin }\" id=\"pin\" name=\"pin\" type=\"password\" /><script>", html);
        }

        [Fact]
        public async Task TheBindingFormCarriesItsSettingsInDataBindAndWritesNoScript()
        {
            var html = await _factory.GetPageAsync("/");

            // The binding form appends its plugin settings as JSON to data-bind, after the value
            // binding. Because that JSON sits inside an attribute, its quotes are HTML-encoded as
            // &quot;.
            Assert.Contains("data-bind=\"selmenexValue: email, selmenexTextBox: {&quot;selector&quot;:&quot;#Email&quot;,&quot;name&quot;:&quot;Email&quot;}\" id=\"Email\" name=\"Email\" type=\"text\" value=\"ada@example.com\" />", html);
            // The same settings must not also be written out as a jQuery startup script for the
            // Email input.
            Assert.DoesNotContain("jQuery('#Email')", html);
        }

        [Fact]
        public async Task CheckablesAreCheckedFromTheModelOrElseFromViewData()
        {
            var html = await _factory.GetPageAsync("/");

            // IsActive is true on the model and required.
            Assert.Contains("<label class=\"selmenex-component custom-control custom-checkbox  custom-control-inline \"><input checked=\"checked\" class=\"required-checkbox custom-control-input\" data-bind=\"checked: isActive\" data-val=\"true\" data-val-required=\"The Active field is required.\" id=\"IsActive\" name=\"IsActive\" type=\"checkbox\" value=\"True\" /><span class=\"custom-control-label\">Is active</span></label><script>", html);
            // The untyped box has no model: ViewBag.Agree checks it.
            Assert.Contains("<div class=\"selmenex-component custom-controls-stacked\"><label class=\"selmenex-component custom-control custom-checkbox  custom-control-vertical \"><input checked=\"checked\" class=\"custom-control-input\" data-bind=\"checked: agree\"", html);
            // Only the radio whose value is the model's gender is checked.
            Assert.Contains("<input class=\"custom-control-input\" data-bind=\"checked: gender\" data-val=\"true\" data-val-required=\"The Gender field is required.\" id=\"Gender\" name=\"Gender\" type=\"radio\" value=\"Male\" /><span class=\"custom-control-label\">Male</span>", html);
            // Only the Female option carries checked. The auto-complete tests show the model's
            // gender going out as 2, and 2 is Female in the gender items.
            Assert.Contains("<input checked=\"checked\" class=\"custom-control-input\" data-bind=\"checked: gender\" id=\"Gender\" name=\"Gender\" type=\"radio\" value=\"Female\" /><span class=\"custom-control-label\">Female</span>", html);
            // The size radio's Large option is expected without a checked attribute.
            Assert.Contains("<input class=\"custom-control-input\" data-bind=\"checked: size\" id=\"size\" name=\"size\" type=\"radio\" value=\"L\" /><span class=\"custom-control-label\">Large</span>", html);
            // The binding box's own data-bind replaces the one the view gave.
            Assert.Contains("data-bind=\"checked: isActive, selmenexCheckBox: {&quot;selector&quot;:&quot;#IsActive&quot;,&quot;name&quot;:&quot;IsActive&quot;}\"", html);
            // Only the part from data-bind to the end of the tag is matched, so the attributes
            // before it, such as class, are not checked here.
            Assert.Contains("data-bind=\"checked: gender, selmenexRadio: {&quot;selector&quot;:&quot;#Gender&quot;,&quot;name&quot;:&quot;Gender&quot;}\" id=\"Gender\" name=\"Gender\" type=\"radio\" value=\"Female\" />", html);
        }

        [Fact]
        public void ACheckableForWithoutAValueThrows()
        {
            // The factory gets null as its constructor argument. The calls below throw on their
            // null value argument, so nothing else of the factory is needed.
            var factory = new ComponentFactory<PersonModel>(null);

            Assert.Throws<ArgumentNullException>(() => factory.CheckBoxFor(m => m.IsActive, null));
            Assert.Throws<ArgumentNullException>(() => factory.RadioFor(m => m.Gender, null));
        }

        [Fact]
        public async Task ButtonsRenderTheirTypeIconAndText()
        {
            var html = await _factory.GetPageAsync("/");

            // The submit button gets tabindex -1, an icon followed by &nbsp;, and a span whose
            // data-bind holds both the save and update texts. The single quotes inside the
            // attribute are encoded as &#x27;.
            Assert.Contains("<button data-bind=\"click: create, enable: canSave\" tabindex=\"-1\" type=\"submit\"><i class=\"fa fa-save\"></i>&nbsp;<span data-bind=\"selmenexText: actionName, saveText: &#x27;Save&#x27;, updateText: &#x27;Update&#x27;\">Save</span></button><script>", html);
            Assert.Contains("saveText: &#x27;Create&#x27;, updateText: &#x27;Update Ada\\u0027s record&#x27;\">Create</span>", html);
            // A button without an icon writes its text in a bare span, with no i element and no
            // &nbsp;.
            Assert.Contains("<button data-bind=\"click: clear\" tabindex=\"-1\" type=\"reset\"><span>Reset</span></button>", html);
            // Calling Text on a builder constructed with null throws ArgumentNullException, even
            // when the text is an empty string.
            Assert.Throws<ArgumentNullException>(() => new ButtonBuilder(null).Text(""));
        }

        [Fact]
        public async Task PickersWriteTheirInputGroupBindingAndOptions()
        {
            var html = await _factory.GetPageAsync("/");

            // The date picker wraps its input in an input-group div and appends a calendar icon.
            // The input is closed by a separate end tag rather than self-closed, and its binding
            // sets format L.
            Assert.Contains("<div class=\"selmenex-component custom-datepicker full-width input-group\"><input class=\"form-control\" data-bind=\"{ momentDate: birthDate, format: &#x27;L&#x27; }\" data-val=\"true\" data-val-required=\"The Birth Date field is required.\" id=\"BirthDate\" name=\"BirthDate\" type=\"text\"></input><div class=\"input-group-append\"><span class=\"input-group-text\"><i class=\"far fa-calendar-alt\"></i></span></div></div>", html);
            // A regex is used because the culture value depends on the host. onSelect is written
            // as a bare identifier, not a quoted string, so the browser gets the function itself
            // rather than its name. The min and max dates are written in ISO form.
            Assert.Matches("jQuery\\('#BirthDate'\\)\\.selmenexDatePicker\\(\\{\"onSelect\":onBirthDate,\"selector\":\"#BirthDate\",\"name\":\"BirthDate\",\"culture\":\"[a-z]+\",\"minDate\":\"1900-01-01T00:00:00\",\"maxDate\":\"2020-12-31T00:00:00\"\\}\\)", html);
            Assert.Contains("data-bind=\"selmenexValue: birthDate, selmenexDatePicker: {&quot;selector&quot;:&quot;#BirthDate&quot;", html);
            // The date-time picker binds through momentDateTime with format 'L LT' and shows a
            // clock icon instead of the calendar.
            Assert.Contains("data-bind=\"{ momentDateTime: birthDate, format: &#x27;L LT&#x27; }\" id=\"BirthDate\" name=\"BirthDate\" type=\"text\"></input><div class=\"input-group-append\"><span class=\"input-group-text\"><i class=\"far fa-clock\"></i>", html);
            Assert.Contains("data-bind=\"{ momentDateTime: startsAt, format: &#x27;LLL&#x27; }\" id=\"startsAt\"", html);
            // The time picker's options keep the order shown: the onClose handler first, then
            // selector and name, then the time format, seconds flag, culture and the min and max
            // times.
            Assert.Matches("selmenexTimePicker\\(\\{\"onClose\":onTimeClose,\"selector\":\"#BirthDate\",\"name\":\"BirthDate\",\"timeFormat\":\"HH:mm\",\"showSecond\":true,\"culture\":\"[a-z]+\",\"minTime\":\"08:00\",\"maxTime\":\"18:00\"\\}\\)", html);
        }

        [Fact]
        public async Task AutoCompletesWriteTheirSelectAndDataSource()
        {
            var html = await _factory.GetPageAsync("/");

            // Enum members go out as numbers, and so does the model's gender.
            Assert.Contains("<select id=\"Gender\" name=\"Gender\"><option></option></select><script>jQuery(function(){ jQuery('#Gender').selmenexAutoComplete({\"selector\":\"#Gender\",\"name\":\"Gender\",\"width\":\"100%\",\"minimumInputLength\":0.0,\"placeholder\":\"Seçiniz\",\"data\":[{\"id\":1,\"text\":\"Male\"},{\"id\":2,\"text\":\"Female\"}],\"isArray\":false,\"delay\":500.0,\"initialValues\":[\"2\"]}); });</script>", html);
            // The ajax setting is raw JavaScript rather than JSON: its keys are unquoted, its
            // strings single-quoted, and its data function sends the search term, a page length
            // that falls back to 30 and the result of getCountry(). It then reads ids for the
            // Gender select through selmenex.utils.
            Assert.Contains("\"ajax\":{dataType: 'json',method: 'GET',url: '/Home/Cities',type: 'Ajax',delay: 250,data: function(params) { var obj = {text: params.term || '',length: params.page || 30,country: getCountry(),};var ids = selmenex.utils.getAutoCompleteItemsId('Gender');", html);
            // processResults sets params.page to 1 when the widget passes no page.
            Assert.Contains("processResults: function (result, params) { params.page = params.page || 1; return", html);
            // A string value is one initial value, not one per character.
            Assert.Matches("<select id=\"Address_City\" name=\"Address.City\">[^<]*<option></option></select><script>((?!</script>).)*\"initialValues\":\\[\"Ankara\"\\]\\}", html);
            // Like the binding text box, the binding auto-complete writes its settings into
            // data-bind after the value binding.
            Assert.Contains("data-bind=\"selmenexValue: cityId, selmenexAutoComplete: {", html);
            // The multiple select has no empty option and its data items are keyed by key instead
            // of id. Each string in its value becomes a separate entry in initialValues.
            Assert.Contains("<select id=\"tags\" multiple=\"multiple\" name=\"tags\"></select><script>jQuery(function(){ jQuery('#tags').selmenexAutoComplete({\"change\":onTagsChange,\"selector\":\"#tags\",\"name\":\"tags\",\"width\":\"100%\",\"minimumInputLength\":0.0,\"placeholder\":\"Pick tags\",\"data\":[{\"key\":\"a\",\"text\":\"A\"}],\"isArray\":true,\"delay\":500.0,\"initialValues\":[\"a\",\"b\"]}); });</script>", html);
        }

        [Fact]
        public async Task LabelsAndGroupsTakeTheirTextFromDisplay()
        {
            var html = await _factory.GetPageAsync("/");

            // The label shows the display name Full Name rather than the property name Name.
            Assert.Contains("<label for=\"Name\">Full Name</label>", html);
            Assert.Contains("<label for=\"Email\">Mail</label>", html);
            // A class given to the label is written before the for attribute, following the
            // alphabetical order.
            Assert.Contains("<label class=\"control-label\" for=\"BirthDate\">Born</label>", html);
            // The form group's label has no for attribute. Empty class attributes sit on both the
            // label and the inner div that wraps the input.
            Assert.Contains("<div class=\"form-group\"><label class=\"\">Full Name</label><div class=\"\"><input class=\"form-control\" data-bind=\"selmenexValue: name\" id=\"Name\" name=\"Name\" type=\"text\" value=\"Ada\" />", html);
            // The group's binding auto-complete starts from the group's value, Female.
            Assert.Matches("<div class=\"form-group\"><label class=\"col-3\">Gender</label><div class=\"\"><select data-bind=\"selmenexValue: gender, selmenexAutoComplete: \\{[^\"]*&quot;initialValues&quot;:\\[&quot;2&quot;\\]\\}\" id=\"Gender\" name=\"Gender\"><option></option></select></div></div>", html);
        }

        [Fact]
        public async Task NotificationsStartFromTheComponentAndFromViewBag()
        {
            var html = await _factory.GetPageAsync("/");
            // A second page is requested with json=true and checked for notification texts that
            // appear only in that response.
            var fromJson = await _factory.GetPageAsync("/?json=true");

            // A component without a name keeps one generated id.
            Assert.Matches("<script>jQuery\\(function\\(\\)\\{ jQuery\\('#([0-9a-f-]{36})'\\)\\.selmenexNotification\\(\\{\"selector\":\"#\\1\"\\}\\); \\}\\);</script>", html);
            // This notification's id is 32 hex digits without hyphens, unlike the 36-character
            // hyphenated id of the component above. Title, content and position follow in that
            // order.
            Assert.Matches("<script>selmenex\\.utils\\.notifyInitializer\\(\\{\"type\":\"toastr\",\"id\":\"[0-9a-f]{32}\",\"title\":\"Welcome\",\"content\":\"Hello Ada\",\"position\":\"top-right\"", html);
            Assert.Contains("\"title\":\"Saved\",\"content\":\"Done\"", fromJson);
        }
    }
}
