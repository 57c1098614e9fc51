/*
 * The two directions ColumnOrder.ConvertToDescriptor chooses between.
 */
namespace TelreTo.Contracts
{
    public enum ListSortDirection
    {
        Ascending,
        Descending
    }
}
