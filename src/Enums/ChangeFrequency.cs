/*
 * Lists seven change-frequency levels, stored in a byte, from Always to Never.
 */
namespace TelreTo.Selmenex.Enums
{
    public enum ChangeFrequency : byte
    {
        Always,
        Hourly,
        Daily,
        Weekly,
        Monthly,
        Yearly,
        Never
    }	
}
