// The host's part: starts HtmlReader as the phone does (App, Launching, /Views/Main.xaml), then opens each
// page uri given, and prints the page, what its DataContext holds and what a WebBrowser on it shows.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using HtmlReader;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

var app = new App();
PhoneApplicationService.Current.RaiseLaunching();
foreach (string uri in new[] { "/Views/Main.xaml" }.Concat(args))
{
    Console.WriteLine("== " + uri);
    if (!app.RootFrame.Navigate(new Uri(uri, UriKind.Relative)))
    {
        Console.WriteLine("navigation failed: no such page");
        continue;
    }
    var page = (PhoneApplicationPage)app.RootFrame.Content;
    Console.WriteLine("page: " + page.GetType().Name);
    foreach (PropertyInfo property in page.DataContext.GetType().GetProperties())
    {
        object value = property.GetValue(page.DataContext);
        if (value is IEnumerable items && !(value is string))
        {
            Console.WriteLine(property.Name + ":");
            foreach (object item in items)
                Console.WriteLine("  " + Show(item));
        }
        else
            Console.WriteLine(property.Name + ": " + Show(value));
    }
    // Each private instance field of the page that holds a WebBrowser is printed, and its Source
    // is only the uri last passed to Navigate, since the stub browser loads nothing.
    foreach (WebBrowser browser in page.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
        .Select(f => f.GetValue(page)).OfType<WebBrowser>())
        Console.WriteLine("WebBrowser shows: " + browser.Source + " (from isolated storage)");
}

static string Show(object value)
{
    if (value == null || value is string || value.GetType().IsPrimitive)
        return value + "";
    PropertyInfo[] properties = value.GetType().GetProperties();
    return properties.Length == 0 ? value.GetType().Name
        : string.Join(", ", properties.Select(p => p.Name + " = " + p.GetValue(value)));
}
