/*
 * Plain stand-ins for the services: Unity Ads (always ready; Show prints and finishes), Google
 * AdMob (Plugin.AdmobController prints the interstitials), Firebase and Firebase Analytics (the
 * dependencies are available; each call prints), and the Google Mobile Ads types that
 * src/GoogleMobileAds names.
 */
using System;
using System.Threading.Tasks;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool IsReady() { return true; }
        public static void Show() { Console.WriteLine("[ads] show video"); }
        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("[ads] show " + placementId + ": Finished");
            // The callback runs before Show returns and always reports Finished. With real Unity
            // Ads it runs only after the ad closes and can report Skipped or Failed.
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}

namespace Plugin
{
    public class AdmobController
    {
        public static readonly AdmobController instance = new AdmobController();
        public void showInterstitial() { Console.WriteLine("[admob] interstitial"); }
        public void showInterstitialWithCount() { Console.WriteLine("[admob] interstitial with count"); }
    }
}

namespace Firebase
{
    public enum DependencyStatus { Available, UnavailableDisabled, UnavailableInvalid, UnavailableMissing, UnavailablePermission, UnavailableUpdating, UnavailableUpdaterequired, UnavailableOther }

    public static class FirebaseApp
    {
        public static DependencyStatus CheckDependencies() { return DependencyStatus.Available; }
        /// <summary>
        /// This gives back a finished task and fixes nothing; the real call can take time and may
        /// change the status.
        /// </summary>
        public static Task FixDependenciesAsync() { return Task.CompletedTask; }
    }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public const string UserPropertySignUpMethod = "sign_up_method";
        public static void SetAnalyticsCollectionEnabled(bool enabled) { Console.WriteLine("[analytics] collection " + (enabled ? "on" : "off")); }
        public static void SetUserProperty(string name, string property) { Console.WriteLine($"[analytics] user property {name}={property}"); }
        public static void SetUserId(string id) { Console.WriteLine("[analytics] user " + id); }
        public static void LogEvent(string name) { Console.WriteLine("[analytics] event " + name); }
        public static void LogEvent(string name, string parameter, string value) { Console.WriteLine($"[analytics] event {name} {parameter}={value}"); }
        public static void LogEvent(string name, string parameter, int value) { Console.WriteLine($"[analytics] event {name} {parameter}={value}"); }
    }
}

namespace GoogleMobileAds.Api
{
    public class AdRequest { }
    public class AdFailedToLoadEventArgs : EventArgs { public string Message; }
    public class CustomNativeEventArgs : EventArgs { }
}
