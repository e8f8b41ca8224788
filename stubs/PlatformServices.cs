// Stand-in for the phone's Xamarin.Forms platform layer (what Forms.Init installs on Android or
// iOS): the main thread, animations, sizes and the screen. It draws nothing.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Stubs
{
    internal class PlatformServices : IPlatformServices
    {
        // The calling thread is the main thread.
        public bool IsInvokeRequired => false;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => action();

        public Ticker CreateTicker() => new StoppedTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        // One font size for all, as a phone with fixed settings.
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;

        // The app does not use the members below.
        public string GetHash(string input) => throw new NotSupportedException();

        public string GetMD5Hash(string input) => throw new NotSupportedException();

        public Color GetNamedColor(string name) => throw new NotSupportedException();

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

        public void OpenUriAction(Uri uri) => throw new NotSupportedException();

        public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();

        public void QuitApplication() => throw new NotSupportedException();

        /// <summary>
        /// Every view measures as one line of text on the fixed screen: 40 units high, and as
        /// wide as the constraint allows up to 100.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
            new SizeRequest(new Size(Math.Min(100, widthConstraint), Math.Min(40, heightConstraint)));
    }

    /// <summary>
    /// The phone's main thread loop. What an await hands back to it, such as the rest of a tap's
    /// handler after a delay, waits in a queue and runs on the thread that started the phone when
    /// that thread settles, one piece at a time, as on a phone's UI thread.
    /// </summary>
    internal class MainThread : SynchronizationContext
    {
        private readonly BlockingCollection<(SendOrPostCallback Callback, object State)> _queue =
            new BlockingCollection<(SendOrPostCallback, object)>();

        // Async void handlers started on the main thread that have not ended yet.
        private int _running;

        public override void Post(SendOrPostCallback d, object state) => _queue.Add((d, state));

        public override void OperationStarted() => Interlocked.Increment(ref _running);

        public override void OperationCompleted() => Interlocked.Decrement(ref _running);

        /// <summary>
        /// Runs what is queued until every handler has ended; a handler that waits longer than
        /// ten seconds for something is left waiting.
        /// </summary>
        public void Settle()
        {
            while (Volatile.Read(ref _running) > 0 || _queue.Count > 0)
            {
                if (!_queue.TryTake(out var work, TimeSpan.FromSeconds(10)))
                    return;
                work.Callback(work.State);
            }
        }
    }

    /// <summary>
    /// A ticker that the system has switched off, so animations go straight to their end.
    /// </summary>
    internal class StoppedTicker : Ticker
    {
        public override bool SystemEnabled => false;

        protected override void EnableTimer() { }

        protected override void DisableTimer() { }
    }

    /// <summary>
    /// A phone screen of fixed size.
    /// </summary>
    internal class ScreenInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);

        public override Size ScaledScreenSize => new Size(360, 640);

        public override double ScalingFactor => 3;
    }

    internal class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
