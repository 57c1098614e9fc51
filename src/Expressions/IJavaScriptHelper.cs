using System.Collections.Generic;

namespace TelreTo.Expressions
{
    public interface IJavaScriptHelper
    {
        /// <summary>
        /// Writes the settings as a script object literal.
        /// </summary>
        string Serialize(IDictionary<string, object> settings);

        /// <summary>
        /// Gives the statement that starts the client widget named componentSelector on the
        /// element found by selector.
        /// </summary>
        string Initialize(string selector, string componentSelector, IDictionary<string, object> settings);
    }
}
