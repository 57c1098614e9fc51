/*
 * Lists the kinds of column; numbering starts at 1, so Template is 2 and Composable is 5.
 */
namespace TelreTo.Selmenex.Enums
{
    public enum ColumnType
    {
        Property = 1,
        Template,
        Foreign,
        Link,
        Composable
    }
}
