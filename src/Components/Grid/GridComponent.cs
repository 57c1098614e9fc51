/*
 * Grid component that writes an HTML table with one header cell per column, plus a script that
 * initializes it on the client. The constructor prepares an Ajax data source typed to TModel.
 * WriteInitializationScript then fills an options dictionary in a set order. It adds filter
 * parameters to the data source before stringifying it, serializes the columns, and adds
 * fixed-column options last. A filter panel, when set, is written before the table and wired to
 * the grid through client handler expressions.
 */
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using TelreTo.Contracts;
using TelreTo.Selmenex.Components.Extensions;
using TelreTo.Selmenex.Extensions;
using TelreTo.Selmenex.Components.FilterPanel;
using TelreTo.Expressions;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using TelreTo.Selmenex.Enums;

namespace TelreTo.Selmenex.Components.Grid
{
    public class GridComponent<TModel> : ComponentBase where TModel : class
    {
        public string BackgroundNone { get; set; }
        public bool UseGlobalFilter { get; set; }
        public string GlobalFilterId { get; set; }
        public List<GridColumn<TModel>> Columns { get; set; }
        public FilterPanelComponent<TModel> FilterPanel { get; set; }
        public GridDataSource DataSource { get; private set; }
        public GridTools Tools { get; private set; }
        public bool EnableCache { get; set; }
        public bool LengthChange { get; set; } = true;
        public PageLength PageLength { get; set; } = PageLength.Ten;
        public string[] Buttons { get; set; } = new[] { "copy", "csv", "excel", "pdf", "print" };
        public int FixedLeftColumns { get; set; }
        public int ScrollY { get; set; }
        public int FixedRightColumns { get; set; }
        public string Dom { get; set; }
        public string TableClasses { get; set; }
        public bool ShowButtons { get; set; }

        public GridComponent(ViewContext viewContext) : base("Grid", viewContext)
        {
            Columns = new List<GridColumn<TModel>>();
            // Every grid starts with an Ajax source, and ModelType records TModel on it.
            DataSource = new GridDataSource(ModelMetadataProvider, JsonSerializer) { SourceType = DataSourceType.Ajax };
            DataSource.ModelType(typeof(TModel));
            Tools = new GridTools();
        }

        protected override void WriteHtml(TextWriter writer)
        {
            // The filter panel is rendered before the table so its markup comes first in the
            // output, into the grid's own writer so both land where the grid is written.
            if (this.FilterPanel != null)
            {
                writer.Write(this.FilterPanel.ToHtmlString());
            }

            var theadTrTagBuilder = new TagBuilder("tr");
            if (Columns.Any())
            {
                foreach (var col in Columns)
                {
                    var th = new TagBuilder("th");
                    // The header text falls back to the property name when no title is set.
                    th.InnerHtml.Append(col.Title ?? col.PropertyName);

                    if (col.ResponsiveClassName != null)
                    {
                        th.Attributes.Add("class", col.ResponsiveClassName.ClassName);
                    }

                    if (col.HtmlAttributes != null)
                    {
                        // Because replaceExisting is set, a class entry in HtmlAttributes replaces
                        // the responsive class added just above.
                        th.Attributes.Merge(col.HtmlAttributes, replaceExisting: true);
                    }

                    theadTrTagBuilder.InnerHtml.AppendHtml(th);
                }
            }

            var tableTagBuilder = new TagBuilder("table");
            tableTagBuilder.Attributes.Add("id", Id);
            tableTagBuilder.Attributes.Add("name", Name);
            tableTagBuilder.Attributes.Add("style", "width:100%");

            // A null TableClasses gives the default classes; an empty string is used as it is.
            tableTagBuilder.AddCssClass(TableClasses ?? "table table-striped table-bordered");

            var theadTagBuilder = new TagBuilder("thead");
            theadTagBuilder.InnerHtml.AppendHtml(theadTrTagBuilder);
            tableTagBuilder.InnerHtml.AppendHtml(theadTagBuilder);

            var tbodyTagBuilder = new TagBuilder("tbody");
            // The body is written empty.
            tableTagBuilder.InnerHtml.AppendHtml(tbodyTagBuilder);
            tableTagBuilder.WriteTo(writer, HtmlEncoder);

            base.WriteHtml(writer);
        }

        public override void WriteInitializationScript(TextWriter writer)
        {
            var options = SerializeSettings();
            if (this.FilterPanel != null)
            {
                // On the client, the panel is found by its Name as element id and its
                // ComponentSelector as data key.
                var filterObject = $"jQuery('#{this.FilterPanel.Name}').data('{this.FilterPanel.ComponentSelector}')";
                options.Add("filters", new ClientHandlerDescriptor
                {
                    HandlerName = $"{filterObject}.initFilterPanel"
                });

                // These extra parameters must be added before DataSource.Stringfy runs below,
                // since Stringfy reads them into the request data function. Dictionary.Add throws
                // if "filters" is already on the data source.
                DataSource.ExtraParams.Add("filters", new ClientHandlerDescriptor
                {
                    HandlerName = $"{filterObject}.invoke"
                });
            }

            if (UseGlobalFilter)
            {
                // The global panel is looked up with the fixed data key selmenexFilterPanel.
                var filterObject = $"jQuery('#{GlobalFilterId}').data('selmenexFilterPanel')";
                // A panel attached to this grid takes precedence; the global filter feeds requests
                // only if no filters entry exists yet.
                if (!DataSource.ExtraParams.ContainsKey("filters"))
                {
                    DataSource.ExtraParams.Add("filters", new ClientHandlerDescriptor
                    {
                        HandlerName = $"{filterObject}.invoke"
                    });
                }

                options.Add("globalFilterId", GlobalFilterId);
            }

            options.Add("useGlobalFilter", UseGlobalFilter);
            options.Add("name", Name);
            options.Add("dataSource", new SerializerDescriptor
            {
                Key = "dataSource",
                Value = DataSource.Stringfy(typeof(TModel).FullName, JsonSerializer, Protector)
            });

            if (Dom.HasValue())
            {
                options.Add("dom", Dom);
            }

            if (ShowButtons)
            {
                options.Add("buttons", Buttons);
            }

            if (!string.IsNullOrEmpty(BackgroundNone))
            {
                options.Add("backgroundNone", BackgroundNone);
            }

            // Tools is set only in the constructor, so oTableTools is added even when multi-select
            // is off, as an empty dictionary.
            if (Tools != null)
            {
                var toolsDictionary = new Dictionary<string, object>();
                if (Tools.EnableMultiSelect)
                {
                    toolsDictionary.Add("sRowSelect", "multi");
                    // The button list is passed as ready-made script text, including an inline
                    // click function.
                    toolsDictionary.Add("aButtons", new SerializerDescriptor
                    {
                        Key = "aButtons",
                        Value = "[{sExtends: 'select_all', sButtonText: 'Select All', fnClick: function(nButton, oConfig, oFlash) { console.log(oConfig); }}, 'select_none']"
                    });
                }

                options.Add("oTableTools", toolsDictionary);
            }

            // The columns are serialized here, using each column's settings as they stand when the
            // script is written.
            var columns = Columns.Serialize();
            var serializerDescriptor = new SerializerDescriptor
            {
                Key = "columns",
                Value = columns
            };

            options.Add("columns", serializerDescriptor);
            options.Add("pageLength", (int)PageLength);

            options.Add("lengthChange", LengthChange);
            options.Add("cache", EnableCache);
            // Fixed-column and scroll options go into the same dictionary, so they are added
            // before Initialize writes it.
            this.FixedColumnOptions(options);

            writer.Write(ScriptInitializer.Initialize(Selector, ComponentSelector, options));
        }
    }
}
