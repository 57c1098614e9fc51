/*
 * Wraps an ASP.NET Core data protector, created once in the constructor for the purpose
 * Globals.ProtectorKey, and adds Base64 helpers that hand off to string extensions. Only payloads
 * protected under that same purpose and key ring can be unprotected; any other makes Unprotect
 * throw.
 */
using Microsoft.AspNetCore.DataProtection;
using TelreTo.Selmenex.Extensions;

namespace TelreTo.Selmenex.Providers
{
    public class DefaultDataProtectorProvider : IDataProtectorProvider
    {
        private readonly IDataProtector _protector;

        public DefaultDataProtectorProvider(IDataProtectionProvider dataProtectionProvider)
        {
            _protector = dataProtectionProvider.CreateProtector(Globals.ProtectorKey);
        }

        public string Protect(string input)
        {
            return _protector.Protect(input);
        }

        public string Unprotect(string protectedPayload)
        {
            return _protector.Unprotect(protectedPayload);
        }

        public string ToBase64(string input)
        {
            return input.ToBase64();
        }

        public string FromBase64(string payload)
        {
            return payload.FromBase64();
        }
    }
}
