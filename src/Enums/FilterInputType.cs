/*
 * Lists the input kinds a filter field can use; None is the zero value.
 */
namespace TelreTo.Selmenex.Enums
{
    public enum FilterInputType
    {
        None,
        CheckBox,
        Hidden,
        Password,
        Radio,
        Text,
        Enum,
        Select,
        DateTime
    }
}
