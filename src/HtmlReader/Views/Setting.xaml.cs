/*
 * Code-behind for the settings page that only initializes its XAML components.
 */
using Microsoft.Phone.Controls;

namespace HtmlReader.Views
{
    public partial class Setting : PhoneApplicationPage
    {
        public Setting()
        {
            InitializeComponent();
        }
    }
}
