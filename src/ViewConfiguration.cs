/*
 * Page setup handed to the browser: form and grid identifiers, API and delete URLs, headings,
 * reset behaviour and a map of named events. Events starts empty and is filled through the helper
 * methods. Each helper adds one event name mapped to its camel-cased handler name.
 */
using TelreTo.Selmenex.Extensions;
using System.Collections.Generic;

namespace TelreTo.Selmenex
{
    public class ViewConfiguration
    {
        public string FormId { get; set; }

        public string PropKey { get; set; }

        public string ApiUrlRoot { get; set; }

        public string DeleteUrl { get; set; }

        public string Title { get; set; }

        public string ContainerId { get; set; } = "content";

        public string PageHeader { get; set; }

        public string PageSubHeader { get; set; }

        public string MainIssue { get; set; }

        public string Information { get; set; }

        public string GridName { get; set; }

        public string IconName { get; set; }

        public string InitCallback { get; set; }

        public bool DirtyFlagIsEnabled { get; set; }

        public string[] PreventReset { get; set; }

        public bool PreventResetAllForAjaxSuccess { get; set; }

        public bool UseFormData { get; set; }

        public object InitArrays { get; set; }

        public object ExtraProperties { get; set; }

        public object Paths { get; set; }

        public IDictionary<string, object> Events { get; set; }

        public ViewConfiguration()
        {
            Events = new Dictionary<string, object>();
        }

        /// <summary>
        /// Dictionary.Add throws if the same event is added twice, so call each helper at most once
        /// per configuration.
        /// </summary>
        public void GridRowSelected()
        {
            Events.Add("GridRowSelected", "GridRowSelected".ToCamelCase());
        }

        public void SelectAll()
        {
            Events.Add("SelectAll", "SelectAll".ToCamelCase());
        }
    }
}
