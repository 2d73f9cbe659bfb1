/*
 * Loads the Assets/content/config.xml resource, parses it into a Setting wrapper and caches it in
 * a static field, so later GetConfig calls return the same object. Setting reads the Title and
 * Header node values through the base class GetNodeValue.
 */
using HVS.Framework.Helpers;
using System;
using System.Xml.Linq;

namespace HtmlReader.Common
{
    public class AppHelper
    {
        private static Setting _config = null;

        public static Setting GetConfig()
        {
            // Only the first call parses. If parsing throws, _config stays null and the next call
            // tries again.
            if (_config == null)
            {
                ResourceHelper helper = new ResourceHelper();
                string data = helper.GetAppResourceText(new Uri("Assets/content/config.xml", UriKind.Relative));

                XElement allData = XElement.Parse(data);
                _config = new Setting(allData);
            }
            return _config;
        }

        public class Setting : BaseXmlObject
        {
            public Setting(XElement xml)
                : base(xml)
            {
            }

            public string Title
            {
                get { return base.GetNodeValue("Title"); }
            }

            public string Header
            {
                get { return base.GetNodeValue("Header"); }
            }

        }
    }
}
