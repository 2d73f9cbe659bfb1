/*
 * Shows a chapter as plain text. On navigation it passes the title and file query values to the
 * DetailViewModel in its DataContext, and once loaded it sizes the text area to the space left
 * below the top panel and the image.
 */
using HtmlReader.ViewModels;
using HVS.Framework.MVVM.Light;
using Microsoft.Phone.Controls;
using System.Windows;
using System.Windows.Navigation;

namespace HtmlReader.Views
{
    public partial class Detail : PhoneApplicationPage
    {

        public Detail()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(Detail_Loaded);
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            // The indexer throws if the title or file key is absent from the query string.
            string title = this.NavigationContext.QueryString["title"];
            string file = this.NavigationContext.QueryString["file"];
            var vm = this.DataContext as DetailViewModel;
            vm.Load(title, file);
        }

        private void Detail_Loaded(object sender, RoutedEventArgs e)
        {
            // The text height is 800 minus the top panel and image heights minus 80. For example,
            // a 150 top panel and a 200 image give 370.
            double availableSpace = 800;
            //Available space - topPanel - image - margin
            textPart.Height = availableSpace - topPart.ActualHeight - image.ActualHeight - 80;
        }
    }
}
