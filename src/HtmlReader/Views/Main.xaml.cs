/*
 * Code-behind for the chapter list page. After the page loads it creates a
 * PhonePageNavigationHelper over the page's NavigationService, and the settings menu item
 * navigates to the Setting page.
 */
using HtmlReader.ViewModels;
using HVS.Framework.MVVM.Light;
using Microsoft.Phone.Controls;
using System;
using System.Windows;
using System.Windows.Navigation;

namespace HtmlReader.Views
{
    public partial class Main : PhoneApplicationPage
    {
        private PhonePageNavigationHelper _navHelper;

        public Main()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(Main_Loaded);
        }

        private void Main_Loaded(object sender, RoutedEventArgs e)
        {
            // Created in Loaded rather than in the constructor, where NavigationService is not yet
            // available.
            _navHelper = new PhonePageNavigationHelper(this.NavigationService);
        }

        private void menuSetting_Click(object sender, EventArgs e)
        {
            this.NavigationService.Navigate(new Uri("/Views/Setting.xaml", UriKind.Relative));
        }
    }
    
    
}
