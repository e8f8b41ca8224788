// Stand-in for the phone that hosts the app: what Xamarin's Forms.Init and the page renderers of
// Android or iOS do, kept to the console. Pages are not drawn: each page that appears is printed
// as text, and dialogs are asked on the console.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Stubs
{
    public static class Phone
    {
        private static Application _application;
        private static Page _shown;
        private static MainThread _mainThread;

        /// <summary>
        /// What Forms.Init does on a phone, with its main thread, and the documents folder that a
        /// phone always has.
        /// </summary>
        public static void Init()
        {
            _mainThread = new MainThread();
            SynchronizationContext.SetSynchronizationContext(_mainThread);
            Device.PlatformServices = new PlatformServices();
            Device.Info = new ScreenInfo();
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            MessagingCenter.Unsubscribe<Page, AlertArguments>(typeof(Phone), Page.AlertSignalName);
            MessagingCenter.Subscribe<Page, AlertArguments>(typeof(Phone), Page.AlertSignalName, (_, alert) => Ask(alert));
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments, Environment.SpecialFolderOption.DoNotVerify));
        }

        /// <summary>
        /// Lets the main thread run what the app's handlers left for it, as a phone does between
        /// the user's touches.
        /// </summary>
        public static void Settle() => _mainThread.Settle();

        /// <summary>
        /// Shows the application's main page as a renderer would, and follows it while it
        /// changes.
        /// </summary>
        public static void LoadApplication(Application app)
        {
            _application = app;
            _shown = null;
            Watch(app.MainPage);
            app.PropertyChanged += (_, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                    Watch(app.MainPage);
            };
            Show();
        }

        /// <summary>
        /// Follows the flyout's Detail and the pushes and pops of every NavigationPage met.
        /// </summary>
        private static void Watch(Page page)
        {
            if (page is FlyoutPage flyout)
            {
                flyout.PropertyChanged += (_, e) =>
                {
                    if (e.PropertyName == nameof(FlyoutPage.Detail))
                    {
                        Watch(flyout.Detail);
                        Show();
                    }
                };
                Watch(flyout.Detail);
            }
            else if (page is NavigationPage navigation)
            {
                navigation.Pushed += (_, e) => Show();
                navigation.Popped += (_, e) => Show();
                navigation.PoppedToRoot += (_, e) => Show();
            }
        }

        /// <summary>
        /// The page that the screen shows: a flyout's Detail, a navigation's top page.
        /// </summary>
        private static Page Visible(Page page)
        {
            if (page is FlyoutPage flyout)
                return Visible(flyout.Detail);
            if (page is NavigationPage navigation)
                return Visible(navigation.CurrentPage);
            return page;
        }

        private static void Show()
        {
            var root = _application.MainPage;
            var page = Visible(root);
            if (page == _shown)
                return;
            _shown?.SendDisappearing();
            _shown = page;
            // Renderers attach a native view to each element, and the page shown fills the
            // screen.
            foreach (var element in Descendants(root).OfType<VisualElement>().Concat(new[] { root }))
                element.IsPlatformEnabled = true;
            var screen = Device.Info.ScaledScreenSize;
            page.Layout(new Rectangle(0, 0, screen.Width, screen.Height));
            page.SendAppearing();
            Print(page);
        }

        private static IEnumerable<Element> Descendants(Element element) =>
            ((IElementController)element).LogicalChildren.SelectMany(child => new[] { child }.Concat(Descendants(child)));

        private static void Print(Page page)
        {
            Console.WriteLine($"=== {page.Title}");
            foreach (var text in Texts(page))
                Console.WriteLine($"  {text}");
        }

        /// <summary>
        /// The texts of the visible labels and buttons below an element, in the order of the page; an
        /// icon button shows its icon's file.
        /// </summary>
        private static IEnumerable<string> Texts(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                yield break;
            if (element is Label label)
                yield return label.FormattedText?.ToString() ?? label.Text;
            if (element is Button button)
                yield return $"[{button.Text}]";
            if (element is ImageButton icon && icon.Source is FileImageSource file)
                yield return $"[{file.File}]";
            foreach (var child in ((IElementController)element).LogicalChildren)
                foreach (var text in Texts(child))
                    yield return text;
        }

        /// <summary>
        /// A dialog: prints it, reads one line, and answers the accept button for "y".
        /// </summary>
        private static void Ask(AlertArguments alert)
        {
            Console.WriteLine($"--- {alert.Title}");
            Console.WriteLine($"  {alert.Message}");
            Console.WriteLine($"  [{alert.Accept}] (y) / [{alert.Cancel}]");
            var answer = Console.In.ReadLine();
            alert.SetResult(answer?.Trim() == "y");
        }
    }
}
