using System.Collections.Generic;

namespace TelreTo.Selmenex.Components.FilterPanel
{
    /// <summary>
    /// The schema a filter panel is drawn from.
    /// </summary>
    public class FilterPanelDescriptor
    {
        public bool IsModal { get; set; }

        public string Title { get; set; }

        public string Metadata { get; set; }

        public List<PropertyDefinition> Properties { get; set; }
    }
}
