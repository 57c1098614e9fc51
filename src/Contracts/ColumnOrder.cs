namespace TelreTo.Contracts
{
    /// <summary>
    /// A grid column as the client sends it.
    /// </summary>
    public class Column
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// A sort request: the index of a column and its direction, "asc" or "desc".
    /// </summary>
    public class ColumnOrder
    {
        public int Column { get; set; }

        public string Dir { get; set; }

        public ColumnOrderDescriptor ConvertToDescriptor(string member)
        {
            var direction = Dir == TelreTo.Selmenex.Globals.SortDescending ? ListSortDirection.Descending : ListSortDirection.Ascending;
            return new ColumnOrderDescriptor(member, direction);
        }
    }

    public class ColumnOrderDescriptor
    {
        public ColumnOrderDescriptor(string member, ListSortDirection sortDirection)
        {
            Member = member;
            SortDirection = sortDirection;
        }

        public string Member { get; }

        public ListSortDirection SortDirection { get; }
    }
}
