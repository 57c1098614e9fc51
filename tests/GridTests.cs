/*
 * Checks the grid and filter panel markup on the example's home page, and the helpers that build
 * property definitions, responsive class names and sort descriptors. The page tests cut a
 * component's startup call out of the HTML with ScriptOf and compare parts of it; SchemaNames goes
 * on to list the property names in a filter panel's schema. The remaining tests call the extension
 * methods directly on a ViewContext that carries the shared host's services, or on plain arrays,
 * so they send no request.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Rendering;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using TelreTo.Contracts;
using TelreTo.Selmenex.Components;
using TelreTo.Selmenex.Example.Models;
using TelreTo.Selmenex.Extensions;
using Xunit;

namespace TelreTo.Selmenex.Tests
{
    public class GridTests : IClassFixture<ExampleFactory>
    {
        private readonly ExampleFactory _factory;

        public GridTests(ExampleFactory factory)
        {
            _factory = factory;
        }

        /// <summary>
        /// Returns the text from the component's jQuery call up to the first '&lt;', which is the
        /// closing script tag. For the id people it returns jQuery('#people').selmenexGrid({...});
        /// });, and an id that is not on the page gives an empty string.
        /// </summary>
        private static string ScriptOf(string html, string id)
        {
            return Regex.Match(html, "jQuery\\('#" + id + "'\\)\\.selmenex[^<]*").Value;
        }

        /// <summary>
        /// Collects, in page order, each name value that is directly followed by an originalName
        /// key, which is how schema property entries are written. Because the pattern uses \w+, a
        /// dotted name would not be collected.
        /// </summary>
        private static string[] SchemaNames(string script)
        {
            return Regex.Matches(script, "\"name\":\"(\\w+)\",\"originalName\"").Select(m => m.Groups[1].Value).ToArray();
        }

        [Fact]
        public async Task GridWritesItsPanelTableAndScript()
        {
            var html = await _factory.GetPageAsync("/");
            var grid = ScriptOf(html, "people");

            // The filter panel is named after the grid with a Filter suffix and is written before
            // the table.
            Assert.Contains("<div id=\"peopleFilter\" name=\"peopleFilter\"></div><script>jQuery(function(){ jQuery('#peopleFilter').selmenexFilterPanel({", html);
            // The header cells hold the columns' display names in column order and end with the
            // Actions column.
            Assert.Contains("}); });</script><table class=\"table table-striped table-bordered\" id=\"people\" name=\"people\" style=\"width:100%\"><thead><tr><th>Full Name</th><th>Active</th><th>Gender</th><th>City</th><th>Open</th><th>Email</th><th>Actions</th></tr></thead><tbody></tbody></table><script>", html);
            Assert.StartsWith("jQuery('#people').selmenexGrid({\"initComplete\":onPeopleReady,\"selector\":\"#people\",\"filters\":jQuery('#peopleFilter').data('selmenexFilterPanel').initFilterPanel,", grid);
            // The data source is raw JavaScript. Its data function adds the model's type name as
            // metadata, getTenant itself rather than its result, and the panel's invoke function
            // to each request.
            Assert.Contains("\"dataSource\":{type: 'Ajax',url: '/Home/List',requestHttpMethod: 'GET',data: function(d) { d.metadata = 'TelreTo.Selmenex.Example.Models.PersonModel';d.tenant = getTenant;d.filters = jQuery('#peopleFilter').data('selmenexFilterPanel').invoke;},}", grid);
            // A plain column keeps the property name as its name, uses the camel-case form as data
            // and gives the type as meta.
            Assert.Contains("{\"name\": \"Name\", \"data\":{ \"name\": \"name\", \"_\": \"name\", \"meta\": \"String?\", \"composer\": \"\" }, \"visible\":true, \"orderable\": true },", grid);
            Assert.Contains("\"render\": function (data, type, row, meta) { return selmenex.utils.booleanConverter(data); } },", grid);
            Assert.Contains("\"render\": function (data, type, row, meta) { var items = [{\"key\":1,\"text\":\"Male\"},{\"key\":2,\"text\":\"Female\"}]; return selmenex.utils.enumConverter(data, items); } },", grid);
            // The link column's data is named Detail while the column name stays Id, and the
            // column is not orderable.
            Assert.Contains("{\"name\": \"Id\", \"data\":{ \"name\": \"Detail\", \"_\": \"Detail\", \"meta\": \"Id\", \"composer\": \"Id\" }, \"visible\":true, \"orderable\": false, \"render\": function (data, type, row, meta) { return selmenex.templates.linkColumnDefaultTemplate(data, type, row, meta); } },", grid);
            // A hidden column is written in a shorter form, with visible false and no orderable or
            // render keys.
            Assert.Contains("{ \"name\": \"Email\", \"data\":{ \"name\": \"Email\", \"_\": \"Email\", \"meta\": \"Email\", \"composer\": \"Name\" }, \"visible\": false },", grid);
            // The Actions column has no data field and renders through a template. A trailing
            // comma comes before the bracket that closes the column array.
            Assert.Contains("{\"name\": \"Actions\", \"data\":{name: 'Actions', data: null}, \"visible\":true, \"orderable\": false, \"render\": function (data, type, row, meta) { return selmenex.templates.gridBtnDetail(data, type, row, meta); } },]", grid);
            Assert.EndsWith("\"pageLength\":25,\"lengthChange\":true,\"cache\":false,\"fixedColumns\":{leftColumns:1},\"scrollX\":true}); });", grid);
        }

        [Fact]
        public async Task EveryHeaderCellHasAColumnAndAForeignColumnShowsItsItems()
        {
            var grid = ScriptOf(await _factory.GetPageAsync("/"), "people");

            // The seven visible keys match the seven th cells: Full Name, Active, Gender, City,
            // Open, Email and Actions.
            Assert.Equal(7, Regex.Matches(grid, "\"visible\"").Count);
            // Like the Gender column, the City column renders its key through enumConverter, here
            // with the items 6 and 34, and it is not orderable.
            Assert.Contains("{\"name\": \"CityId\", \"data\":{ \"name\": \"cityId\", \"_\": \"cityId\", \"meta\": \"Int32?\", \"composer\": \"\" }, \"visible\":true, \"orderable\": false, \"render\": function (data, type, row, meta) { var items = [{\"key\":6,\"text\":\"Ankara\"},{\"key\":34,\"text\":\"Istanbul\"}]; return selmenex.utils.enumConverter(data, items); } },", grid);
        }

        [Fact]
        public async Task AGridInAPartialKeepsItsFilterPanelBesideIt()
        {
            var html = await _factory.GetPageAsync("/");
            var grid = ScriptOf(html, "pg");

            // [^<]* skips the panel's script body. The Who header cell carries the desktop
            // responsive class.
            Assert.Matches("<div id=\"pgFilter\" name=\"pgFilter\"></div><script>[^<]*</script><table class=\"table table-striped table-bordered\" id=\"pg\" name=\"pg\" style=\"width:100%\"><thead><tr><th class=\"desktop\">Who</th><th>City</th></tr>", html);
            // A nested property finds its metadata on the type that holds it.
            Assert.Contains("{\"name\": \"Address.City\", \"data\":{ ", grid);
            // The global filter leaves the bound panel's filters in place.
            Assert.Contains("\"globalFilterId\":\"globalFilter\",\"useGlobalFilter\":true,", grid);
            // Unlike the people grid, this grid sends its requests with POST and adds no tenant.
            Assert.Contains("requestHttpMethod: 'POST',data: function(d) { d.metadata = 'TelreTo.Selmenex.Example.Models.PersonModel';d.filters = jQuery('#pgFilter').data('selmenexFilterPanel').invoke;},}", grid);
            Assert.Contains("\"buttons\":[\"copy\",\"csv\"],\"oTableTools\":{\"sRowSelect\":\"multi\",\"aButtons\":[{sExtends: 'select_all',", grid);
        }

        [Fact]
        public async Task FilterPanelListsTheFilterablePropertiesInOrder()
        {
            var html = await _factory.GetPageAsync("/");
            var panel = ScriptOf(html, "f2");

            Assert.Contains("<div id=\"f2\" name=\"f2\"></div><script>", html);
            // The panel's options start with its flags and its schema: not modal, the title Find
            // and the model's type name.
            Assert.StartsWith("jQuery('#f2').selmenexFilterPanel({\"selector\":\"#f2\",\"name\":\"f2\",\"isGlobal\":false,\"submitText\":null,\"schema\":{\"isModal\":false,\"title\":\"Find\",\"metadata\":\"TelreTo.Selmenex.Example.Models.PersonModel\",\"properties\":[", panel);
            // Name has Order 1, the rest follow by label; Id and Active are excluded by default,
            // Password, Note and Photo disable filtering, the example's PhoneFilter drops Phone.
            Assert.Equal(new[] { "Name", "IsActive", "BirthDate", "CityId", "Email", "Gender" }, SchemaNames(panel));
            Assert.Contains("\"label\":\"Birth Date\",\"type\":\"DateTime\",\"message\":\"\",\"inputType\":\"datetime\"", panel);
            Assert.Contains("\"type\":\"Enum\",\"message\":\"\",\"inputType\":\"enum\"", panel);
            // A boolean is filtered through a radio input, and its message is null where the other
            // types have an empty string.
            Assert.Contains("\"label\":\"Active\",\"type\":\"Boolean\",\"message\":null,\"inputType\":\"radio\"", panel);
        }

        private class Sample
        {
            /// <summary>
            /// Order -1 puts this property after all the others in both lists below.
            /// </summary>
            [PropertyDescriptor(Order = -1)]
            public string Last { get; set; }

            public string Beta { get; set; }

            /// <summary>
            /// The display name Alpha, not the property name, decides where this property falls in
            /// label order.
            /// </summary>
            [Display(Name = "Alpha")]
            public string Zed { get; set; }

            /// <summary>
            /// The multiple argument makes the definition an array even though the property is an
            /// int.
            /// </summary>
            [PropertyDescriptor(Order = 2, Args = new[] { "multiple" })]
            public int Second { get; set; }

            [PropertyDescriptor(Order = 1, IsSelectable = true, DefaultFilterBehavior = FilterOperator.Equal)]
            public int First { get; set; }

            public int[] Numbers { get; set; }

            public List<string> Tags { get; set; }

            public Gender? Kind { get; set; }

            /// <summary>
            /// This property is left out of both definition lists.
            /// </summary>
            public PersonModel Person { get; set; }

            /// <summary>
            /// This get-only property is left out of both definition lists.
            /// </summary>
            public string ReadOnly => "";

            /// <summary>
            /// With filtering off, this property appears only in the view-model list.
            /// </summary>
            [PropertyDescriptor(EnableFilter = false)]
            public string Hidden { get; set; }
        }

        private class Unmapped
        {
            /// <summary>
            /// Building definitions for this class throws on its TimeSpan property.
            /// </summary>
            public TimeSpan Time { get; set; }
        }

        [Fact]
        public void PropertyDefinitionsAreOrderedTypedAndFiltered()
        {
            // The extension methods receive a ViewContext whose request services are the host's
            // provider, so no real request is needed.
            var viewContext = new ViewContext { HttpContext = new DefaultHttpContext { RequestServices = _factory.Services } };

            var forFilter = typeof(Sample).AsPropertyDefinitionsForFilter(viewContext);
            var forViewModel = typeof(Sample).AsPropertyDefinitionsForViewModel(viewContext, true, "Beta");
            var withoutBeta = typeof(Sample).AsPropertyDefinitionsForFilter(viewContext, false, "Beta");

            // The two properties with positive Order come first, First (1) then Second (2). The
            // properties without an Order follow by label: Alpha for Zed, then Beta, Kind, Numbers
            // and Tags. Last, with Order -1, comes at the end, while Hidden, Person and ReadOnly
            // are missing.
            Assert.Equal(new[] { "First", "Second", "Zed", "Beta", "Kind", "Numbers", "Tags", "Last" }, forFilter.Select(x => x.Name));
            // The view-model list uses camel-case names and leaves out Beta, which was passed in.
            // It still holds hidden, which sorts by label between zed (Alpha) and kind.
            Assert.Equal(new[] { "first", "second", "zed", "hidden", "kind", "numbers", "tags", "last" }, forViewModel.Select(x => x.Name));
            Assert.DoesNotContain("Beta", withoutBeta.Select(x => x.Name));
            var first = forFilter[0];
            // IsSelectable turns into the select input type, and FilterOperator.Equal is written
            // as eq.
            Assert.Equal(("select", "eq"), (first.InputType, first.DefaultFilterBehavior));
            Assert.True(forFilter.Single(x => x.Name == "Second").IsArray);
            Assert.True(forFilter.Single(x => x.Name == "Numbers").IsArray);
            Assert.Equal(("String", "text", true), forFilter.Where(x => x.Name == "Tags").Select(x => (x.Type, x.InputType, x.IsArray)).Single());
            // Assert.Equal compares the boxed keys, so they have to be longs: an int 1 would not
            // equal 1L.
            Assert.Equal(new object[] { 1L, 2L }, forFilter.Single(x => x.Name == "Kind").Items.Select(x => x.Key));
            // The string property has no DefaultFilterBehavior set and gets sw.
            Assert.Equal("sw", forFilter.Single(x => x.Name == "Last").DefaultFilterBehavior);
            Assert.Throws<ArgumentOutOfRangeException>(() => typeof(Unmapped).AsPropertyDefinitionsForFilter(viewContext));
        }

        [Fact]
        public void ResponsiveClassNamesThatDifferInCaseAreOneKey()
        {
            var names = new HashSet<ResponsiveClassNames> { ResponsiveClassNames.Desktop, new ResponsiveClassNames("Desktop") };

            // The set keeps one entry, so the predefined Desktop value and one built from a string
            // are equal and share a hash code.
            Assert.Single(names);
        }

        [Fact]
        public void ColumnOrdersBecomeMemberDescriptors()
        {
            var columns = new[] { new Column { Name = "Name" }, null, new Column { Name = "Email" }, new Column() };
            var orders = new[] { new ColumnOrder { Column = 2, Dir = "desc" }, new ColumnOrder { Column = 1, Dir = "asc" }, new ColumnOrder { Column = 0, Dir = "asc" } };

            var descriptors = orders.GetOrderMemberDescriptor(columns);

            // Order 2 desc maps to Email Descending, order 1 is dropped because its column is
            // null, and order 0 asc maps to Name Ascending. The surviving orders keep their
            // request order.
            Assert.Equal(new[] { ("Email", ListSortDirection.Descending), ("Name", ListSortDirection.Ascending) }, descriptors.Select(x => (x.Member, x.SortDirection)));
            // Column 3 exists but has no name, and this throws ArgumentOutOfRangeException.
            Assert.Throws<ArgumentOutOfRangeException>(() => new[] { new ColumnOrder { Column = 3 } }.GetOrderMemberDescriptor(columns));
            // Column 4 is past the end of the four-element array, and this throws
            // IndexOutOfRangeException.
            Assert.Throws<IndexOutOfRangeException>(() => new[] { new ColumnOrder { Column = 4 } }.GetOrderMemberDescriptor(columns));
        }
    }
}
