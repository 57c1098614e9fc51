/*
 * Exposes the ordered column list of a grid whose row type T must be a reference type.
 */
using System.Collections.Generic;

namespace TelreTo.Selmenex.Components.Grid
{
    public interface IGridColumnContainer<T> where T : class
    {
        IList<GridColumn<T>> Columns { get; }
    }
}
