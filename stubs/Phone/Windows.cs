// Stand-in for Windows Phone's System.Windows (Silverlight): the application, the reading of its XAML,
// its resources (the files of the output folder) and the elements that the app names.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Resources;
using System.Xml.Linq;

namespace System.Windows
{
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class RoutedEventArgs : EventArgs { }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs { }

    public class UIElement { }

    public class FrameworkElement : UIElement
    {
        internal readonly Dictionary<string, object> Names = new Dictionary<string, object>();

        public object DataContext { get; set; }
        public double Height { get; set; }
        /// <summary>
        /// This is always 0 here because no layout runs, whereas on the phone it gives the rendered
        /// height.
        /// </summary>
        public double ActualHeight { get; }
        public event RoutedEventHandler Loaded;

        internal void RaiseLoaded() => Loaded?.Invoke(this, new RoutedEventArgs());

        public object FindName(string name) => Names.TryGetValue(name, out object element) ? element : null;
    }

    public class HostSettings
    {
        public bool EnableFrameRateCounter { get; set; }
    }

    public class SilverlightHost
    {
        public HostSettings Settings { get; } = new HostSettings();
    }

    public class Application
    {
        internal static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        public Application() { Current = this; }

        public static Application Current { get; private set; }
        public SilverlightHost Host { get; } = new SilverlightHost();
        public UIElement RootVisual { get; set; }
        public IList ApplicationLifetimeObjects { get; } = new List<object>();
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public static StreamResourceInfo GetResourceStream(Uri uri)
        {
            string path = Path.Combine(AppContext.BaseDirectory, uri.OriginalString.TrimStart('/'));
            return File.Exists(path) ? new StreamResourceInfo(File.OpenRead(path)) : null;
        }

        /// <summary>
        /// Only event handlers and string or primitive properties are set from plain attributes.
        /// Markup extensions such as bindings are skipped, and an element whose type is not found
        /// is left out without error. Silverlight's XAML loader, by contrast, applies bindings and
        /// throws on unknown types.
        /// </summary>
        public static void LoadComponent(object component, Uri uri)
        {
            string path = uri.OriginalString.Substring(uri.OriginalString.IndexOf(";component/") + 11);
            using (Stream stream = GetResourceStream(new Uri(path, UriKind.Relative)).Stream)
                Read(component, XElement.Load(stream), component);
        }

        internal static Type FindType(string name) =>
            AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null);

        // Creates the element where its type is held here or in the app, then reads it.
        private static object Load(XElement element, object component)
        {
            string ns = element.Name.NamespaceName;
            ns = ns.StartsWith("clr-namespace:") ? ns.Substring(14).Split(';')[0] : "System.Windows.Controls";
            Type type = FindType(ns + "." + element.Name.LocalName);
            return Read(type == null ? null : Activator.CreateInstance(type), element, component);
        }

        private static object Read(object target, XElement element, object component)
        {
            string name = (string)element.Attribute(X + "Name");
            if (target != null && name != null && component is FrameworkElement scope)
                scope.Names[name] = target;
            foreach (XAttribute attribute in element.Attributes().Where(a => target != null && a.Name.Namespace == XNamespace.None))
            {
                var handler = target.GetType().GetEvent(attribute.Name.LocalName);
                var property = target.GetType().GetProperty(attribute.Name.LocalName);
                if (handler != null)
                    handler.AddEventHandler(target, Delegate.CreateDelegate(handler.EventHandlerType, component, attribute.Value));
                else if (property != null && property.CanWrite && !attribute.Value.StartsWith("{")
                    && (property.PropertyType == typeof(string) || property.PropertyType.IsPrimitive))
                    property.SetValue(target, Convert.ChangeType(attribute.Value, property.PropertyType, CultureInfo.InvariantCulture));
            }
            foreach (XElement child in element.Elements())
            {
                string[] parts = child.Name.LocalName.Split('.');
                if (parts.Length == 1)
                {
                    Load(child, component);
                    continue;
                }
                var property = target?.GetType().GetProperty(parts[1]);
                foreach (object value in child.Elements().Select(e => Load(e, component)).Where(v => v != null && property != null).ToList())
                {
                    if (property.GetValue(target) is IList list)
                        list.Add(value);
                    else
                        property.SetValue(target, value);
                }
            }
            return target;
        }
    }
}

namespace System.Windows.Resources
{
    public class StreamResourceInfo
    {
        public StreamResourceInfo(Stream stream) { Stream = stream; }

        public Stream Stream { get; }
    }
}

namespace System.Windows.Controls
{
    public class StackPanel : FrameworkElement { }

    public class Image : FrameworkElement { }

    public class ScrollViewer : FrameworkElement { }
}

namespace System.ComponentModel
{
    public static class DesignerProperties
    {
        public static bool IsInDesignTool => false;
    }
}

namespace System.IO.IsolatedStorage
{
    // The application settings, kept for the running app.
    public class IsolatedStorageSettings : Dictionary<string, object>
    {
        public static IsolatedStorageSettings ApplicationSettings { get; } = new IsolatedStorageSettings();

        /// <summary>
        /// The body is empty: unlike the phone, nothing is written to isolated storage, so a new
        /// process starts with no settings.
        /// </summary>
        public void Save() { }
    }
}
