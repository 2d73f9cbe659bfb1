/*
 * Base for view models. It raises PropertyChanged for a named property, reads and saves values in
 * the isolated application settings, and passes navigation requests to the most recently created
 * PhonePageNavigationHelper, doing nothing when none exists.
 */
using System;
using System.ComponentModel;
using System.IO.IsolatedStorage;

namespace HVS.Framework.MVVM.Light
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            // The handler is copied to a local, so a subscriber removed between the check and the
            // call cannot leave a null to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        // Throws where the key was never saved; callers catch it.
        protected T GetApplicaitonSetting<T>(string key)
        {
            return (T)IsolatedStorageSettings.ApplicationSettings[key];
        }

        protected void SaveApplicaitonSetting(string key, object value)
        {
            IsolatedStorageSettings.ApplicationSettings[key] = value;
            // Saving right after each write persists the value immediately, not only on exit.
            IsolatedStorageSettings.ApplicationSettings.Save();
        }

        protected void SendNavigationRequestMessage(Uri uri)
        {
            if (PhonePageNavigationHelper.Current != null)
            {
                PhonePageNavigationHelper.Current.Navigate(uri);
            }
        }
    }
}
