// Stand-in for Windows Phone's frame, pages, navigation, WebBrowser and Microsoft.Phone.Shell:
// a page is found by its XAML's x:Class, created, navigated to and loaded, as the phone does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Navigation;
using System.Xml.Linq;
using Microsoft.Phone.Shell;

namespace System.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs
    {
        public NavigationEventArgs(Uri uri, object content) { Uri = uri; Content = content; }

        public Uri Uri { get; }
        public object Content { get; }
    }

    public class NavigationFailedEventArgs : EventArgs
    {
        public NavigationFailedEventArgs(Uri uri) { Uri = uri; }

        public Uri Uri { get; }
    }

    public class NavigationContext
    {
        public IDictionary<string, string> QueryString { get; } = new Dictionary<string, string>();
    }

    public class NavigationService
    {
        private readonly Microsoft.Phone.Controls.PhoneApplicationFrame _frame;

        internal NavigationService(Microsoft.Phone.Controls.PhoneApplicationFrame frame) { _frame = frame; }

        public bool Navigate(Uri source) => _frame.Navigate(source);
    }
}

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : FrameworkElement
    {
        public NavigationService NavigationService { get; internal set; }
        public NavigationContext NavigationContext { get; } = new NavigationContext();
        public ApplicationBar ApplicationBar { get; set; }

        protected internal virtual void OnNavigatedTo(NavigationEventArgs e) { }
    }

    public class PhoneApplicationFrame : UIElement
    {
        public object Content { get; private set; }
        public event EventHandler<NavigationEventArgs> Navigated;
        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        /// <summary>
        /// Navigation runs to its end before returning: the page is created, OnNavigatedTo is
        /// called and Loaded is raised synchronously, whereas the phone's frame navigates
        /// asynchronously.
        /// </summary>
        public bool Navigate(Uri source)
        {
            string[] parts = source.OriginalString.Split('?');
            var xaml = Application.GetResourceStream(new Uri(parts[0], UriKind.Relative));
            if (xaml == null)
            {
                NavigationFailed?.Invoke(this, new NavigationFailedEventArgs(source));
                return false;
            }
            string cls;
            using (xaml.Stream)
                cls = (string)XElement.Load(xaml.Stream).Attribute(Application.X + "Class");
            var page = (PhoneApplicationPage)Activator.CreateInstance(Application.FindType(cls));
            page.NavigationService = new NavigationService(this);
            foreach (string pair in parts.Length > 1 ? parts[1].Split('&') : new string[0])
            {
                string[] keyValue = pair.Split('=', 2);
                page.NavigationContext.QueryString[keyValue[0]] = Uri.UnescapeDataString(keyValue[1]);
            }
            Content = page;
            var e = new NavigationEventArgs(source, page);
            Navigated?.Invoke(this, e);
            page.OnNavigatedTo(e);
            page.RaiseLoaded();
            return true;
        }
    }

    public class WebBrowser : FrameworkElement
    {
        public Uri Source { get; private set; }

        /// <summary>
        /// This only records the uri, and nothing is loaded or shown, unlike the phone's
        /// WebBrowser, which loads and renders the page.
        /// </summary>
        public void Navigate(Uri uri) { Source = uri; }
    }
}

namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode { Enabled, Disabled }

    public class LaunchingEventArgs : EventArgs { }

    public class ActivatedEventArgs : EventArgs { }

    public class DeactivatedEventArgs : EventArgs { }

    public class ClosingEventArgs : EventArgs { }

    public class PhoneApplicationService
    {
        public PhoneApplicationService() { Current = this; }

        public static PhoneApplicationService Current { get; private set; }
        public IdleDetectionMode UserIdleDetectionMode { get; set; }
        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;
        public event EventHandler<ClosingEventArgs> Closing;

        // The phone raises it when the app starts from Start.
        public void RaiseLaunching() => Launching?.Invoke(this, new LaunchingEventArgs());
    }

    public class ApplicationBar
    {
        public IList MenuItems { get; } = new List<object>();
    }

    public class ApplicationBarMenuItem
    {
        public string Text { get; set; }
        public event EventHandler Click;

        // The user's tap on the menu item.
        public void Tap() => Click?.Invoke(this, EventArgs.Empty);
    }
}
