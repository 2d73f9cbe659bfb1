/*
 * Builds the chapter list for the main page. The constructor sets Title and Header from config,
 * creates Content and the command, then LoadContent parses chapter_data.xml and adds one Dict per
 * dict element under the first array element. SelectChapterCommand sends a navigation request to
 * the DetailBrowser page with the chapter's title and file in the query string.
 */
using GalaSoft.MvvmLight.Command;
using HVS.Framework.Helpers;
using HVS.Framework.MVVM.Light;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Xml.Linq;
using HtmlReader.Common;

namespace HtmlReader.ViewModels
{
    public class MainViewModel : BaseViewModel
    {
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

        /// <summary>
        /// An ObservableCollection, so a bound list sees each chapter as it is added.
        /// </summary>
        public ObservableCollection<Dict> Content { get; set; }

        // commands allows us to communicate between view and view model
        public RelayCommand<Dict> SelectChapterCommand { get; set; }

        public MainViewModel()
        {

            // At design time Content and SelectChapterCommand are left null.
            if (DesignerProperties.IsInDesignTool)
            {
                return;
            }

            this.Title = AppHelper.GetConfig().Title;
            this.Header = AppHelper.GetConfig().Header;
            // Must exist before LoadContent runs, because LoadContent clears and fills it.
            Content = new ObservableCollection<Dict>();

            this.SelectChapterCommand = new RelayCommand<Dict>(SelectChapter);
            LoadContent();

        }

        /// <summary>
        /// Takes xml data, parses to Content for the client model.
        /// Note the use of class XElement and enumerable methods from System.Linq.
        /// </summary>
        private void LoadContent()
        {
            this.Content.Clear();

            ResourceHelper helper = new ResourceHelper();
            string data = helper.GetAppResourceText(new Uri("Assets/content/chapter_data.xml", UriKind.Relative));

            XElement allData = XElement.Parse(data);

            // Only the first array element in document order is used. With none, Content stays
            // empty.
            XElement array = (from x in allData.Descendants()
                              where x.Name.LocalName == "array"
                              select x).FirstOrDefault();

            if (array != null)
            {
                // Descendants finds dict elements at any depth, so a dict nested inside another
                // dict also becomes a chapter.
                var list = (from x in array.Descendants()
                            where x.Name.LocalName == "dict"
                            select x).ToList();
                foreach (XElement item in list)
                {
                    Dict dict = new Dict(item);
                    this.Content.Add(dict);
                }
            }
        }


        private void SelectChapter(Dict dict)
        {
            // DetailBrowser.OnNavigatedTo reads these values back by the keys title and file.
            base.SendNavigationRequestMessage(new Uri(string.Format("/Views/DetailBrowser.xaml?title={0}&file={1}", dict.Title, dict.File), UriKind.Relative));

        }
    }
}
