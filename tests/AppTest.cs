using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using EnglishVocabulary;
using EnglishVocabulary.Core.Models;
using EnglishVocabulary.Core.Services.Repositories;
using EnglishVocabulary.Core.Views;
using Stubs;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EnglishVocabulary.Tests
{
    /// <summary>
    /// Starts the app on the stand-in phone with a new HOME, so with a fresh copy of Words.db3,
    /// and taps through it as a user would.
    /// </summary>
    public abstract class AppTest : IDisposable
    {
        /// <summary>
        /// HOME is set to this folder in the constructor, so the app's documents folder, and the
        /// database copied into it, is new for every test.
        /// </summary>
        private readonly string _home = Directory.CreateTempSubdirectory("words-").FullName;
        private readonly TextWriter _console = Console.Out;
        protected readonly StringWriter Output = new StringWriter();
        protected App App;

        protected AppTest()
        {
            Environment.SetEnvironmentVariable("HOME", _home);
            Console.SetOut(Output);
            // With empty input, a dialog reads null, which Phone.Ask treats as not accepting, so a
            // test that expects no dialog never blocks.
            Console.SetIn(new StringReader(""));
        }

        /// <summary>Starts the app on a device of that culture; by default one of no language.</summary>
        protected void Start(string culture = "")
        {
            // An empty name gives the invariant culture.
            CultureInfo.CurrentCulture = new CultureInfo(culture);
            Phone.Init();
            App = new App();
            Phone.LoadApplication(App);
        }

        protected MainPage Main => (MainPage)App.MainPage;

        /// <summary>The page on the screen: the top of the flyout's Detail.</summary>
        protected Page Shown => ((NavigationPage)Main.Detail).CurrentPage;

        /// <summary>
        /// Single fails unless exactly one UserSettings row is stored.
        /// </summary>
        protected UserSettings Stored =>
            DependencyService.Get<IRepository<UserSettings>>().GetAllItems().Single();

        protected static T Named<T>(Element page, string name) where T : Element =>
            page.FindByName<T>(name);

        protected static void Click(Element button)
        {
            ((IButtonController)button).SendClicked();
            // Settle runs what the handler's awaits queued on the main thread, so the screen has
            // changed before the test looks at it.
            Phone.Settle();
        }

        /// <summary>
        /// Queues one line for the next dialog; Phone.Ask accepts only for "y", and any other line
        /// cancels.
        /// </summary>
        protected static void Answer(string line) => Console.SetIn(new StringReader(line + "\n"));

        protected static void Tap(ListView list, int index)
        {
            // The tap is raised with the row's index and its templated cell, so ItemTapped fires
            // as it would for a touch on that row.
            list.NotifyRowTapped(index, ((ITemplatedItemsView<Cell>)list).TemplatedItems[index]);
            Phone.Settle();
        }

        protected static void Tap(View view)
        {
            // Every tap recognizer on the view fires; a view with none fires nothing, yet Settle
            // still runs.
            foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>())
                tap.SendTapped(view);
            Phone.Settle();
        }

        protected static void Activate(Page page, string toolbarItem)
        {
            ((IMenuItemController)page.ToolbarItems.Single(t => t.Text == toolbarItem)).Activate();
            Phone.Settle();
        }

        protected static IEnumerable<T> All<T>(Element root)
        {
            // Depth-first in logical order: each parent is yielded before its children.
            foreach (var child in ((IElementController)root).LogicalChildren)
            {
                if (child is T found)
                    yield return found;
                foreach (var below in All<T>(child))
                    yield return below;
            }
        }

        /// <summary>
        /// Each ImageButton's source is cast to FileImageSource, so a button with another kind of
        /// source makes this throw, and Single needs exactly one match.
        /// </summary>
        protected static ImageButton Icon(Page page, string file) =>
            All<ImageButton>(page).Single(b => ((FileImageSource)b.Source).File == file);

        /// <summary>Start page, one of its buttons, then the category at that row.</summary>
        protected Page Open(string startButton, int category)
        {
            // Open acts on the page shown at each step, so after the click Shown is the category
            // list the start button led to.
            Click(Named<Button>(Shown, startButton));
            Tap(Named<ListView>(Shown, "ItemsListView"), category);
            return Shown;
        }

        protected void Menu(string pageId)
        {
            var list = Named<ListView>(Main.Flyout, "MenuListView");
            var items = list.ItemsSource.Cast<Core.Models.MenuItem>().ToList();
            // The row is looked up by the item's Id, not a fixed index; an Id that is not in the
            // menu gives -1 and the tap fails.
            Tap(list, items.FindIndex(i => i.Id == pageId));
        }

        public void Dispose()
        {
            Console.SetOut(_console);
            // The console is restored before the HOME folder and its database are deleted, so
            // output after the test is not captured.
            Directory.Delete(_home, true);
        }
    }
}
