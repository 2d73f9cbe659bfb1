/*
 * Turns an HTML string into plain text. HtmlAgilityPack parses the markup, and Write walks the
 * node tree depth first, appending decoded text and ending block elements with a newline.
 * ConvertHtmlToPlainText then collapses the whitespace around each newline and trims the result.
 */
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using HtmlAgilityPack;

namespace HVS.Framework.Html
{
    public class Html2PlainHelper
    {
        /// <summary>
        /// After the content of any of these elements, a newline is written so that each block ends
        /// its own line.
        /// </summary>
        private static readonly string[] BlockElements = { "p", "div", "h1", "h2", "h3", "h4", "h5", "h6", "li", "tr", "title" };

        public string ConvertHtmlToPlainText(string html)
        {
            var doc = new HtmlDocument();
            doc.LoadHtml(html);
            var text = new StringBuilder();
            Write(doc.DocumentNode, text);
            // Any run of whitespace that holds a newline becomes one newline, so blank lines and
            // indentation vanish: "A \n\n  B" gives "A\nB".
            return Regex.Replace(text.ToString(), @"\s*\n\s*", "\n").Trim();
        }

        private void Write(HtmlNode node, StringBuilder text)
        {
            if (node.NodeType == HtmlNodeType.Comment || node.Name == "script" || node.Name == "style")
            {
                return;
            }
            if (node.NodeType == HtmlNodeType.Text)
            {
                // Entities are decoded first, and then every whitespace run, including line breaks
                // and a decoded &nbsp;, becomes one space, so line breaks come only from block
                // elements and br.
                text.Append(Regex.Replace(HtmlEntity.DeEntitize(((HtmlTextNode)node).Text), @"\s+", " "));
                return;
            }
            foreach (HtmlNode child in node.ChildNodes)
            {
                Write(child, text);
            }
            // The newline follows the children, so it marks where the block ends.
            if (node.Name == "br" || BlockElements.Contains(node.Name))
            {
                text.Append('\n');
            }
        }
    }
}
