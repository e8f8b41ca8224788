// Stand-ins for the phone's own services that the app asks DependencyService for: the app
// store, the ad network and the file system of the device.
using System;
using System.IO;
using System.Linq;
using EnglishVocabulary;
using EnglishVocabulary.Core.Services;
using Xamarin.Forms;

[assembly: Dependency(typeof(Stubs.AppProvider))]
[assembly: Dependency(typeof(Stubs.AdInterstitial))]
[assembly: Dependency(typeof(Stubs.FileSystem))]

namespace Stubs
{
    /// <summary>
    /// Stand-in for the app store: its ids are this stand-in's own, and opening a store page
    /// prints which one.
    /// </summary>
    public class AppProvider : IAppProvider
    {
        public const string AppId = "example.words";
        public const string AppProId = "example.words.pro";

        public string GetAppId() => AppId;

        public string GetAppProId() => AppProId;

        public void GoToAppInStore(string appId) => Console.WriteLine($"[store] opens the page of {appId}");

        public string GetBlockAdUnitId() => "banner-unit";

        public string GetInterstitialAdUnitId() => "interstitial-unit";

        public string GetPurchaseProductId() => "pro-edition";

        public string GetAppUri() => "https://store.example/" + AppId;
    }

    /// <summary>
    /// Stand-in for the ad network's full-screen ad: showing it prints its unit.
    /// </summary>
    public class AdInterstitial : IAdInterstitial
    {
        public string AdUnit { get; private set; }

        public void InitAd(string adUnit) => AdUnit = adUnit;

        public void ShowAd() => Console.WriteLine($"[ad] interstitial {AdUnit} is shown");
    }

    /// <summary>
    /// Stand-in for the device's files: copies a resource embedded in the app into a folder,
    /// once.
    /// </summary>
    public class FileSystem : IFileSystem
    {
        public void CopyResource(string resourceName, string destinationFolder)
        {
            var path = Path.Combine(destinationFolder, resourceName);
            if (File.Exists(path))
                return;
            var assembly = typeof(App).Assembly;
            var name = assembly.GetManifestResourceNames().Single(n => n.EndsWith("." + resourceName));
            using (var resource = assembly.GetManifestResourceStream(name))
            using (var file = File.Create(path))
                resource.CopyTo(file);
        }
    }
}
