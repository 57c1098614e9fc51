using Microsoft.AspNetCore.DataProtection.Repositories;
using System.Collections.Generic;
using System.Xml.Linq;

namespace TelreTo.Selmenex.Providers
{
    /// <summary>
    /// Keeps the data protection key elements it is given for the life of the process.
    /// </summary>
    public class XmlRepositoryProvider : IXmlRepository
    {
        private readonly List<XElement> _elements = new List<XElement>();

        public IReadOnlyCollection<XElement> GetAllElements()
        {
            lock (_elements)
            {
                return _elements.ToArray();
            }
        }

        public void StoreElement(XElement element, string friendlyName)
        {
            lock (_elements)
            {
                _elements.Add(element);
            }
        }
    }
}
