/*
 * Lists the command kinds: button, split button, button group and separator.
 */
namespace TelreTo.Selmenex.Enums
{
    public enum CommandType
    {
        Button,
        SplitButton,
        ButtonGroup,
        Separator
    }
}
