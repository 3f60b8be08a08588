namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents the type of the native ad. Use this type to request
    /// the ad from AdLoader.
    /// </summary>
    public enum NativeAdType
    {
        // Represents an advanced custom native ad.
        CustomTemplate
    }
}
