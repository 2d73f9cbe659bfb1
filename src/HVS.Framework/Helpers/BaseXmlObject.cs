/*
 * Wraps an XElement and reads the text of a named direct child element, giving null where no such
 * child exists.
 */
using System.Xml.Linq;

namespace HVS.Framework.Helpers
{
    public class BaseXmlObject
    {
        protected XElement _xml;

        public BaseXmlObject(XElement xml)
        {
            _xml = xml;
        }

        public string GetNodeValue(string name)
        {
            XElement element = _xml.Element(name);
            return element == null ? null : element.Value;
        }
    }
}
