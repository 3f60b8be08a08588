using System.Collections.Generic;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // A CustomNativeTemplate ad.
    public interface ICustomNativeTemplateClient
    {
        // Gets the custom template Id for the ad.
        string GetTemplateId();

        // Gets the image corresponding to the passed-in key value as a
        // byte[].
        byte[] GetImageByteArray(string key);

        // Gets the list of avaialble asset keys.
        List<string> GetAvailableAssetNames();

        // Gets the text corresponding to the passed-in key value.
        string GetText(string key);

        // Records an impression.
        void RecordImpression();

        // Performs a click corresponding to an UI element assigned to a
        // corresponding asset name.
        void PerformClick(string assetName);
    }
}
