/*
 * xUnit tests that start the HtmlReader app on the phone stubs and navigate its frame to pages.
 * They check what the view models hold, the HTML and images written to isolated storage, how
 * settings are saved and read back, and how HTML becomes plain text. Each test gets a new App and
 * an emptied isolated store, and its settings are cleared afterward. Because the settings
 * dictionary and Application.Current are static, parallel runs are switched off.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using HtmlReader.Common;
using HtmlReader.ViewModels;
using HtmlReader.Views;
using HVS.Framework.Html;
using HVS.Framework.Persistance;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HtmlReader.Tests
{
    public class AppTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test constructs its own App.
        /// </summary>
        private readonly App app = new App();

        public AppTests()
        {
            // Removing the store stops pages and images cached by an earlier test from being
            // found.
            IsolatedStorageFile.GetUserStoreForApplication().Remove();
        }

        public void Dispose()
        {
            // The stub settings are a static dictionary, so without clearing them the next test
            // would see this test's font choice.
            IsolatedStorageSettings.ApplicationSettings.Clear();
        }

        private PhoneApplicationPage Open(string uri)
        {
            // The stub frame returns false where no XAML file exists for the path, so the test
            // fails here rather than at the cast.
            Assert.True(app.RootFrame.Navigate(new Uri(uri, UriKind.Relative)));
            return (PhoneApplicationPage)app.RootFrame.Content;
        }

        private static string Stored(string name)
        {
            // Latin1 maps each byte to one char, so a JPEG's first bytes compare as the string
            // "\xFF\xD8\xFF".
            using (var reader = new StreamReader(IsolatedStorageFile.GetUserStoreForApplication().OpenFile(name, FileMode.Open), Encoding.Latin1))
                return reader.ReadToEnd();
        }

        private static void ChooseExtraLargeGeorgia(SettingViewModel settings)
        {
            // Index 3 of the size list reads back as "Extra Large" and gives 30px text.
            settings.SelectedFontSize = settings.FontSizeSource[3];
            settings.SelectedFont = "Georgia";
        }

        [Fact]
        public void StartShowsMainPage()
        {
            // A single lifetime object, the PhoneApplicationService, is expected, and RootVisual
            // is set only by the first navigation.
            Assert.IsType<PhoneApplicationService>(Assert.Single(app.ApplicationLifetimeObjects));
            Assert.Null(app.RootVisual);
            var page = Assert.IsType<Main>(Open("/Views/Main.xaml"));
            Assert.Same(app.RootFrame, app.RootVisual);
            Assert.IsType<MainViewModel>(page.DataContext);
        }

        [Fact]
        public void MainListsConfigAndChapters()
        {
            var vm = (MainViewModel)Open("/Views/Main.xaml").DataContext;
            Assert.Equal(("The Keeper's Log", "HTML READER"), (vm.Title, vm.Header));
            Assert.Equal(new[] { "The Lighthouse|chapter1.html", "The Storm|chapter2.html" }, vm.Content.Select(d => d.Title + "|" + d.File));
        }

        [Fact]
        public void TappingChapterWritesBrowserViewWithJpegImages()
        {
            // Main is opened twice before the handler is attached, so the count covers only the
            // chapter tap's navigation, which must be one.
            Open("/Views/Main.xaml");
            var vm = (MainViewModel)Open("/Views/Main.xaml").DataContext;
            int navigations = 0;
            app.RootFrame.Navigated += (s, e) => navigations++;
            vm.SelectChapterCommand.Execute(vm.Content[0]);

            var page = Assert.IsType<DetailBrowser>(app.RootFrame.Content);
            Assert.Equal(1, navigations);
            // The cached file is named size_font_file from the default 24px Arial, so a change of
            // font or size writes a new file.
            Assert.Equal("24_Arial_chapter1.html", page.browser.Source.OriginalString);
            string html = Stored("24_Arial_chapter1.html");
            Assert.Contains("<html xmlns=\"http://www.w3.org/1999/xhtml\">\n<meta name=\"viewport\" content=\"width=400, user-scalable=no\"/><head>", html);
            // Line height is the size plus 12: 24 gives 36, and 30 gives 42 below.
            Assert.Contains("<body style=\"font-family: Arial; font-size: 24px; line-height: 36px\">", html);
            foreach (string image in new[] { "lighthouse.jpg", "gull.jpg", "boat.jpg" })
            {
                Assert.Contains("src=\"" + image + "\"", html);
                // Each image is referenced by a .jpg name and stored as JPEG data.
                Assert.StartsWith("\xFF\xD8\xFF", Stored(image));
            }

            // The cached page still reads "stored" after the second tap, so an existing file is
            // shown as it is and not rewritten.
            IsolatedStorageHelper.SaveFile("24_Arial_chapter1.html", Encoding.UTF8.GetBytes("stored"));
            vm.SelectChapterCommand.Execute(vm.Content[0]);
            Assert.Equal("stored", Stored("24_Arial_chapter1.html"));
        }

        [Fact]
        public void BrowserViewPassesAGifThatFailsToLoadAndKeepsDottedImageNames()
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Assets/content/html");
            // This holds only a GIF header, which SkiaSharp cannot decode, so the stub raises no
            // LoadingCompleted for it.
            File.WriteAllText(Path.Combine(folder, "broken.gif"), "GIF89a");
            File.Copy(Path.Combine(folder, "lighthouse.png"), Path.Combine(folder, "lighthouse.v2.png"), true);
            File.WriteAllText(Path.Combine(folder, "images.html"), "<body><img src=\"broken.gif\"><img src=\"lighthouse.v2.png\"></body>");

            // The page opens on another task with a 10 second limit, so if it never finishes the
            // test fails instead of hanging.
            Assert.True(Task.Run(() => Open("/Views/DetailBrowser.xaml?title=T&file=images.html")).Wait(10000));
            // The broken GIF is still referenced, renamed to .jpg, and the dotted name changes
            // only its last extension.
            Assert.Contains("<img src=\"broken.jpg\"><img src=\"lighthouse.v2.jpg\">", Stored("24_Arial_images.html"));
            Assert.StartsWith("\xFF\xD8\xFF", Stored("lighthouse.v2.jpg"));
        }

        [Fact]
        public void ImageFileNameIsTheFirstSrc()
        {
            var vm = new DetailViewModel();
            // The first img src of chapter1 is lighthouse.png, while chapter2 has none and gives
            // null.
            Assert.Equal("lighthouse.png", vm.GetImageFileName(vm.GetHtml("chapter1.html")));
            Assert.Null(vm.GetImageFileName(vm.GetHtml("chapter2.html")));
        }

        [Fact]
        public void SettingsMenuOpensSettingPageThatSavesTheChoice()
        {
            var main = Open("/Views/Main.xaml");
            ((ApplicationBarMenuItem)main.ApplicationBar.MenuItems[0]).Tap();
            var vm = (SettingViewModel)Assert.IsType<Setting>(app.RootFrame.Content).DataContext;
            Assert.Equal((5, 6), (vm.FontSizeSource.Count, vm.FontTypeSource.Count));

            ChooseExtraLargeGeorgia(vm);
            // A new view model reads the choice back from the settings that the setters saved.
            var again = new SettingViewModel();
            Assert.Equal(("Extra Large", "Georgia"), (again.SelectedFontSize.DisplayName, again.SelectedFont));
        }

        [Fact]
        public void BrowserViewFollowsTheSettings()
        {
            // The choice is saved before the page opens, so the browser view uses Georgia at 30px
            // with 42px lines.
            ChooseExtraLargeGeorgia(new SettingViewModel());
            var page = (DetailBrowser)Open("/Views/DetailBrowser.xaml?title=The%20Storm&file=chapter2.html");

            Assert.Equal("30_Georgia_chapter2.html", page.browser.Source.OriginalString);
            Assert.Contains("<body style=\"font-family: Georgia; font-size: 30px; line-height: 42px\">", Stored("30_Georgia_chapter2.html"));
        }

        [Fact]
        public void SettingsFallBackWhereNoneOrAnUnlistedSizeIsSaved()
        {
            var settings = new SettingViewModel();
            var detail = new DetailViewModel();
            // With nothing saved, the settings show Medium Arial and the detail view uses 24px
            // text with 36px lines.
            Assert.Equal(("Medium", "Arial"), (settings.SelectedFontSize.DisplayName, settings.SelectedFont));
            Assert.Equal(("Arial", 24.0, 36.0), (detail.Font, detail.FontSize, detail.LineHeight));

            // A saved size of 99, which the size list does not hold, falls back to Medium.
            IsolatedStorageSettings.ApplicationSettings[App.setting_font_size] = new FontSizeItem { FontSize = 99 };
            Assert.Equal("Medium", new SettingViewModel().SelectedFontSize.DisplayName);
        }

        [Fact]
        public void DetailShowsChapterAsPlainText()
        {
            var page = (Detail)Open("/Views/Detail.xaml?title=The%20Lighthouse&file=chapter1.html");
            var vm = (DetailViewModel)page.DataContext;

            Assert.Equal(("The Lighthouse", "HTML READER"), (vm.Title, vm.Header));
            Assert.StartsWith("\nThe keeper climbed the hundred steps", vm.Content);
            Assert.Equal(720, page.textPart.Height);
        }

        [Fact]
        public void ChapterWithItsOwnTitleKeepsItsFirstWords()
        {
            var vm = new DetailViewModel();
            vm.Load("The Storm", "chapter2.html");
            // chapter2 begins with its own title, which stays as the first line of Content.
            Assert.StartsWith("The Storm\nBy midnight", vm.Content);
        }

        [Fact]
        public void PlainTextRules()
        {
            string html = "<html><head><title>T</title><style>p { }</style><script>go();</script></head>\n<body>\n  <p>A&nbsp;&amp;\n   B</p>"
                + "<div>caf&eacute;<br>two</div><h2>H</h2><ul><li>i</li></ul><!-- note --><b>end</b></body></html>";
            // The title and each of p, div, br, h2 and li end a line; style, script and the
            // comment give nothing; &nbsp; and &amp; decode; and each whitespace run becomes one
            // space.
            Assert.Equal("T\nA & B\ncafé\ntwo\nH\ni\nend", new Html2PlainHelper().ConvertHtmlToPlainText(html));
        }
    }
}
