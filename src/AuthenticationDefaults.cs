/*
 * Holds the authentication scheme name as a shared constant.
 */
namespace TelreTo.Selmenex
{
    public class AuthenticationDefaults
    {
        public const string AuthenticationScheme = "TelreToScheme";
    }
}
