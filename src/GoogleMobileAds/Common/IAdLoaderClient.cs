/*
 * Contract for a native ad loader: LoadAd sends a request, and the outcome arrives through either
 * the failed-to-load event or the custom-template loaded event.
 */
namespace GoogleMobileAds.Common
{
    using GoogleMobileAds.Api;
    using System;

    // AdLoader client for requesting a native ad.
    public interface IAdLoaderClient
    {
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<CustomNativeEventArgs>
            OnCustomNativeTemplateAdLoaded;

        // Request a new ad.
        void LoadAd(AdRequest request);
    }
}
