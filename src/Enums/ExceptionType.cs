/*
 * Classifies an exception as unknown, system or application; Unknown is the zero default.
 */
namespace TelreTo.Selmenex.Enums
{
    public enum ExceptionType
    {
        Unknown,
        SystemException,
        ApplicationException
    }
}
