/*
 * Gives the two directions, horizontal or vertical, for checkable items.
 */
namespace TelreTo.Selmenex.Enums
{
    public enum CheckableDirection 
    {
        Horizontally, 
        Vertically
    }
}
