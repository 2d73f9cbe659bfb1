/*
 * Pairs a label with a font size, and is also stored as the font size setting.
 */
namespace HtmlReader.Common
{
    public class FontSizeItem
    {
        public string DisplayName { get; set; }
        public double FontSize { get; set; }
    }
}
