/*
 * Turns strings into protected payloads and back, and converts strings to and from Base64.
 */
namespace TelreTo.Selmenex
{
    public interface IDataProtectorProvider
    {
        string Protect(string input);
        string Unprotect(string protectedPayload);
        string ToBase64(string input);
        string FromBase64(string payload);
    }
}
