/*
 * Wraps one dict element from the chapter list XML. The first descendant element named string is
 * its Title and the last one is its File.
 */
using System.Linq;
using HVS.Framework.Helpers;
using System.IO;
using System.Xml.Linq;

namespace HtmlReader.Common
{
    /// <summary>
    /// Represents a chapter of book
    /// </summary>
    public class Dict : BaseXmlObject
    {
        public Dict(XElement xml)
            : base(xml)
        {
        }

        public string Title
        {
            get
            {
                // Matching on LocalName ignores any namespace prefix. Descendants are searched at
                // any depth in document order.
                XElement element = (from x in _xml.Descendants()
                                    where x.Name.LocalName == "string"
                                    select x).FirstOrDefault();
                if (element != null)
                {
                    return element.Value;
                }
                return null;
            }
        }

        public string File
        {
            get
            {
                // With only one string element, File returns the same value as Title. With none,
                // both are null.
                XElement element = (from x in _xml.Descendants()
                                    where x.Name.LocalName == "string"
                                    select x).LastOrDefault();
                if (element != null)
                {
                    return element.Value;
                }
                return null;
            }
        }
    }
}
