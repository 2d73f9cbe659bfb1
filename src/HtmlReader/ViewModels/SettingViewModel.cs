/*
 * Drives the settings page. It builds fixed lists of font sizes and font families and preselects
 * the stored choices, falling back to Medium and Arial. Setting SelectedFontSize or SelectedFont
 * to a different value raises change notification and saves it under the App setting keys.
 * DetailViewModel reads those keys to style chapters.
 */
using System.Linq;
using GalaSoft.MvvmLight.Command;
using HtmlReader.Common;
using HVS.Framework.MVVM.Light;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace HtmlReader.ViewModels
{
    public class SettingViewModel : BaseViewModel
    {
        /// <summary>
        /// These are also the fallbacks in DetailViewModel, and the Medium entry uses
        /// Default_Font_Size.
        /// </summary>
        public const double Default_Font_Size = 24;
        public const string Default_Font_Type = "Arial";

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

        public ObservableCollection<FontSizeItem> FontSizeSource { get; set; }
        public ObservableCollection<string> FontTypeSource { get; set; }

        private FontSizeItem _fontSize = null;
        public FontSizeItem SelectedFontSize
        {
            get { return _fontSize; }
            set
            {
                // Compares by FontSize, not by reference, so choosing an item of equal size
                // neither notifies nor saves.
                if (_fontSize == null || _fontSize.FontSize != value.FontSize)
                {
                    _fontSize = value;
                    RaisePropertyChanged("SelectedFontSize");

                    SaveApplicaitonSetting(App.setting_font_size, _fontSize);
                }
            }
        }


        private string _font;
        public string SelectedFont
        {
            get { return _font; }
            set
            {
                // Equals is called on value, so a name equal to the current one does nothing.
                if (!value.Equals(_font))
                {
                    _font = value;
                    RaisePropertyChanged("SelectedFont");

                    SaveApplicaitonSetting(App.setting_font, _font);
                }
            }
        }

        public SettingViewModel()
        {

            if (DesignerProperties.IsInDesignTool)
            {
                return;
            }

            this.Header = AppHelper.GetConfig().Header;

            #region font_size
            this.FontSizeSource = new ObservableCollection<FontSizeItem>();
            this.FontSizeSource.Add(new FontSizeItem() { DisplayName = "Small", FontSize = 21 });
            this.FontSizeSource.Add(new FontSizeItem() { DisplayName = "Medium", FontSize = Default_Font_Size });
            this.FontSizeSource.Add(new FontSizeItem() { DisplayName = "Large", FontSize = 27 });
            this.FontSizeSource.Add(new FontSizeItem() { DisplayName = "Extra Large", FontSize = 30 });
            this.FontSizeSource.Add(new FontSizeItem() { DisplayName = "Extra Extra Large", FontSize = 33 });
            // Any failure to read the setting is treated like no stored value.
            FontSizeItem fontSize = null;
            try
            {
                fontSize = GetApplicaitonSetting<FontSizeItem>(App.setting_font_size);
            }
            catch { }
            if (fontSize == null)
            {
                // Index 1 is Medium. The backing field is set directly, so construction neither
                // notifies nor saves.
                this._fontSize = this.FontSizeSource[1];
            }
            else
            {
                // Matches the stored item to a list entry by size, so the selection is an instance
                // from FontSizeSource. For example, a stored 27 selects Large, while a size not in
                // the list, such as 25, falls back to Medium.
                this._fontSize = this.FontSizeSource.FirstOrDefault(x => x.FontSize == fontSize.FontSize);
                if (_fontSize == null)
                {
                    this._fontSize = this.FontSizeSource[1];
                }
            }
            #endregion

            #region font_type
            this.FontTypeSource = new ObservableCollection<string>();
            this.FontTypeSource.Add(Default_Font_Type);
            this.FontTypeSource.Add("Calibri");
            this.FontTypeSource.Add("Georgia");
            this.FontTypeSource.Add("Tahoma");
            this.FontTypeSource.Add("Times New Roman");
            this.FontTypeSource.Add("Verdana");

            string f = null;
            try
            {
                f = GetApplicaitonSetting<string>(App.setting_font);
            }
            catch { }
            if (string.IsNullOrEmpty(f))
            {
                this._font = this.FontTypeSource[0];
            }
            else
            {
                // A stored name is used even if it is not in FontTypeSource.
                this._font = f;
            }
            #endregion
        }


    }
}
