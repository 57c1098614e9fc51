/*
 * An options class that implements IOptions of itself, so an instance can serve as its own options
 * wrapper.
 */
using Microsoft.Extensions.Options;

namespace TelreTo.Selmenex
{
    public class TelreToSelmenexOptions : IOptions<TelreToSelmenexOptions>
    {
        public TelreToSelmenexOptions Value => this;

        public string ProtectedQueryStringKey { get; set; } = "qp";

        public string AppName { get; set; }
    }
}
