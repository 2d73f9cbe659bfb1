/*
 * Backs the chapter detail pages. The constructor takes Header from config. Load sets Title, reads
 * the chapter HTML resource, converts it to plain text and publishes it as Content. Font, FontSize
 * and LineHeight read the application settings on every get and fall back to the SettingViewModel
 * defaults when a value is missing, empty or fails to read. GetHtml and GetImageFileName are
 * public so the browser page can reuse them.
 */
using GalaSoft.MvvmLight.Command;
using HtmlReader.Common;
using HVS.Framework.Helpers;
using HVS.Framework.Html;
using HVS.Framework.MVVM.Light;
using System;
using System.ComponentModel;

namespace HtmlReader.ViewModels
{
    public class DetailViewModel : BaseViewModel
    {
        /// <summary>
        /// Removed from the start of the converted text when it appears there.
        /// </summary>
        const string to_trim = "Untitled Document";
        /// <summary>
        /// Marker searched for in the raw HTML to find the first quoted source path.
        /// </summary>
        const string img_src = "src=\"";

        private string _title;
        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                RaisePropertyChanged("Title");
            }
        }

        private string _header;
        public string Header
        {
            get { return _header; }
            set
            {
                _header = value;
                RaisePropertyChanged("Header");
            }
        }

        private string _content;
        public string Content
        {
            get { return _content; }
            set
            {
                _content = value;
                RaisePropertyChanged("Content");
            }
        }

        private string _imageSource;
        public string ImageSource
        {
            get { return _imageSource; }
            set
            {
                _imageSource = value;
                RaisePropertyChanged("ImageSource");
            }
        }


        public string Font
        {
            get
            {
                string font = SettingViewModel.Default_Font_Type;
                // Any exception from reading the setting is swallowed, so the default font stays.
                try
                {
                    string f = GetApplicaitonSetting<string>(App.setting_font);
                    if (!string.IsNullOrEmpty(f))
                    {
                        font = f;
                    }
                }
                catch { }
                return font;
            }
        }

        public double FontSize
        {
            get
            {
                FontSizeItem item = null;
                try
                {
                    item = GetApplicaitonSetting<FontSizeItem>(App.setting_font_size);
                }
                catch { }
                // A missing or unreadable setting gives the default size of 24.
                if (item == null)
                {
                    return SettingViewModel.Default_Font_Size;
                }
                return item.FontSize;
            }
        }

        public double LineHeight
        {
            get
            {
                // FontSize is read twice here, and each read goes back to settings. For example,
                // 24 gives a line height of 36, and a non-positive size gives 0.
                if (FontSize > 0)
                {
                    return FontSize + 12;
                }
                return 0;
            }
        }

        public DetailViewModel()
        {
            // In the designer no config is read, so Header stays null.
            if (DesignerProperties.IsInDesignTool)
            {
                return;
            }

            this.Header = AppHelper.GetConfig().Header;
        }

        public void Load(string title, string htmlFileName)
        {
            this.Title = title;
            string html = GetHtml(htmlFileName);
            string imgFile = GetImageFileName(html);

            var helper = new Html2PlainHelper();
            string plainText = helper.ConvertHtmlToPlainText(html);
            // Only one leading occurrence is removed. For example, "Untitled DocumentChapter 1"
            // becomes "Chapter 1".
            if (plainText.StartsWith(to_trim))
            {
                plainText = plainText.Substring(to_trim.Length);
            }
            this.Content = plainText;
        }

        public string GetHtml(string htmlFileName)
        {
            var helper = new ResourceHelper();
            // The file name is placed unchanged under the Assets/content/html resource folder.
            return helper.GetAppResourceText(new Uri(string.Format("Assets/content/html/{0}", htmlFileName), UriKind.Relative));
        }

        public string GetImageFileName(string html)
        {
            string imgFile = null;
            // A match at index 0 is ignored because of start > 0. For example, in <img
            // src="a.png"> the marker is at 5, so start becomes 10, the next quote is at 15, and
            // the result is a.png.
            int start = html.IndexOf(img_src);
            if (start > 0)
            {
                start += img_src.Length;
                int end = html.IndexOf("\"", start);
                imgFile = html.Substring(start, end - start);
            }
            return imgFile;
        }
    }
}
