using System;
using System.Windows.Navigation;

namespace HVS.Framework.MVVM.Light
{
    /// <summary>
    /// Carries out the navigation requests of the view models on a page's NavigationService.
    /// The helper made last (the page loaded again) takes them over.
    /// </summary>
    public class PhonePageNavigationHelper
    {
        internal static PhonePageNavigationHelper Current;

        private readonly NavigationService _navigationService;

        public PhonePageNavigationHelper(NavigationService navigationService)
        {
            _navigationService = navigationService;
            // Static, so only the newest page's service answers; earlier helpers get no more
            // requests.
            Current = this;
        }

        internal void Navigate(Uri uri)
        {
            _navigationService.Navigate(uri);
        }
    }
}
