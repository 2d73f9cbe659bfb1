/*
 * Shows a chapter in a browser control using the reader's font choices. On navigation it builds a
 * cache file name from font size, font and chapter file. If isolated storage lacks that file, it
 * loads the chapter HTML, converts png and gif images to jpg copies in storage, rewrites their
 * references, adds a viewport tag and a body style, and saves the result. The browser then opens
 * the cached file, so each size and font combination is built only once per chapter.
 */
using HtmlReader.ViewModels;
using HVS.Framework.Helpers;
using HVS.Framework.Persistance;
using ImageTools;
using ImageTools.IO;
using ImageTools.IO.Gif;
using ImageTools.Utils;
using Microsoft.Phone.Controls;
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;

namespace HtmlReader.Views
{
    public partial class DetailBrowser : PhoneApplicationPage
    {
        public DetailBrowser()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);

            string title = this.NavigationContext.QueryString["title"];
            string file = this.NavigationContext.QueryString["file"];
            var vm = this.DataContext as DetailViewModel;
            // For example, size 24, font Arial and file ch1.html give 24_Arial_ch1.html. A new
            // setting produces a new file, while an existing file is reused unchanged.
            string htmlFileName = string.Format("{0}_{1}_{2}", vm.FontSize, vm.Font, file);
            if (!IsolatedStorageHelper.FileExists(htmlFileName))
            {
                string strHtml = vm.GetHtml(file);
                strHtml = ProcessHtmlImages(strHtml);

                // Inserted only where the literal <head> appears. The page width is fixed at 400
                // and zoom is disabled.
                strHtml = strHtml.Replace("<head>", "<meta name=\"viewport\" content=\"width=400, user-scalable=no\"/><head>");

                // Matches only a bare <body> tag. For example, Arial at 24 gives font-size 24px
                // and line-height 36px.
                string personalizedStyle = strHtml.Replace("<body>", "<body style=\"font-family: " + vm.Font + "; font-size: " + vm.FontSize + "px; line-height: " + vm.LineHeight + "px\">");

                var fileBytes = System.Text.Encoding.UTF8.GetBytes(personalizedStyle);
                // Saved under the cache name as UTF-8 bytes.
                IsolatedStorageHelper.SaveFile(htmlFileName, fileBytes);
            }
            // Image references in the saved page were rewritten to the same relative names the jpg
            // copies were saved under.
            browser.Navigate(new Uri(htmlFileName, UriKind.Relative));
        }

        private string ProcessHtmlImages(string html)
        {
            #region get image list
            var imageSource = new System.Collections.Generic.List<string>();
            HtmlAgilityPack.HtmlDocument doc = new HtmlAgilityPack.HtmlDocument();
            doc.LoadHtml(html);
            // Collects every non-empty img src in document order. Duplicates are kept, and a
            // duplicate reuses the saved file through the existence check.
            var imgSrcList = doc.DocumentNode.Descendants("img");
            if (imgSrcList != null)
            {
                foreach (var imgNode in imgSrcList)
                {
                    var srcAttr = imgNode.Attributes["src"];
                    if (srcAttr != null)
                    {
                        string imgSrc = srcAttr.Value;
                        if (!string.IsNullOrEmpty(imgSrc))
                        {
                            imageSource.Add(imgSrc);
                        }
                    }

                }
            }
            #endregion

            #region convert images to jpg
            if (imageSource.Count > 0)
            {
                foreach (string item in imageSource)
                {
                    if (!string.IsNullOrEmpty(item))
                    {
                        string imgFileName = item;
                        // The extension must appear after the first character. For example,
                        // images/a.png becomes images/a.jpg, and every occurrence of the old path
                        // anywhere in the HTML is replaced.
                        if (item.IndexOf(".png") > 0 || item.IndexOf(".gif") > 0)
                        {
                            imgFileName = item.Substring(0, item.LastIndexOf(".")) + ".jpg";
                            html = html.Replace(item, imgFileName);
                        }
                        // Images already in storage are skipped. The resource is read from the
                        // original path, not the jpg name.
                        if (!IsolatedStorageHelper.FileExists(imgFileName))
                        {
                            var resHelper = new ResourceHelper();

                            var stream = resHelper.GetResourceStream(new Uri(string.Format("Assets/content/html/{0}", item), UriKind.Relative));
                            if (stream != null)
                            {
                                // GIFs need the ImageTools decoder. Their jpg is written only when
                                // LoadingCompleted fires.
                                if (item.IndexOf(".gif") > 0)
                                {
                                    ImageTools.IO.Decoders.AddDecoder<GifDecoder>();
                                    ExtendedImage image = new ExtendedImage();
                                    image.LoadingCompleted += (s, arg) =>
                                    {
                                        WriteableBitmap wB = new WriteableBitmap(image.ToBitmap());
                                        using (var fileStream = IsolatedStorageHelper.CreateNewFileStream(imgFileName))
                                        {
                                            // Saved at the image's own pixel size with quality 85.
                                            wB.SaveJpeg(fileStream, wB.PixelWidth, wB.PixelHeight, 0, 85);
                                        }
                                    };
                                    image.SetSource(stream);
                                }
                                else
                                {
                                    // Any image that is not a gif, including a jpg, is decoded
                                    // here and re-encoded as jpg under imgFileName. For a jpg
                                    // source that name is its own path.
                                    BitmapImage bi = new BitmapImage();
                                    bi.SetSource(stream);
                                    WriteableBitmap wb = new WriteableBitmap(bi);

                                    using (var fileStream = IsolatedStorageHelper.CreateNewFileStream(imgFileName))
                                    {
                                        wb.SaveJpeg(fileStream, wb.PixelWidth, wb.PixelHeight, 0, 85);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            #endregion

            return html;
        }
    }
}
