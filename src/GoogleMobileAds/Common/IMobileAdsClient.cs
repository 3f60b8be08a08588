/*
 * Platform contract for Google Mobile Ads: initialize with an app ID, then set app-wide ad volume
 * and muting, and whether ad audio pauses in the background on iOS.
 */
namespace GoogleMobileAds.Common
{
    public interface IMobileAdsClient
    {
        // Initialize the Google Mobile Ads environment.
        void Initialize(string appId);

        // Sets the application's volume level relative to other apps.
        void SetApplicationVolume(float volume);

        // Mutes all sound from the current app.
        void SetApplicationMuted(bool muted);

        // Sets whether the audio of play of all ads should be paused when
        // application enters background or active.
        void SetiOSAppPauseOnBackground(bool pause);
    }
}
