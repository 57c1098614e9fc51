/*
 * Each page size's value is its row count, so (int)PageLength.TwentyFive is 25.
 */
namespace TelreTo.Selmenex
{
    public enum PageLength
    {
        Five = 5, 
        Ten = 10, 
        TwentyFive = 25,
        Fifty = 50,
        Hundred = 100
    }
}
