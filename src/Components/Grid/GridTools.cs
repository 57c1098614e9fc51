/*
 * Holds grid tool settings; GridComponent reads EnableMultiSelect when writing its options. Events
 * starts as an empty dictionary.
 */
using System.Collections.Generic;

namespace TelreTo.Selmenex.Components.Grid
{
    public class GridTools
    {
        public bool EnableMultiSelect { get; set; }
        public IDictionary<string, object> Events { get; set; }

        public GridTools()
        {
            Events = new Dictionary<string, object>();
        }
    }
}
