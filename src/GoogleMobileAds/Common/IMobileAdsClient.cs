namespace GoogleMobileAds.Common
{
    // These interfaces define the common top layer API that is exposed to the user.
    // The actual per-platform implementations are instantiated by the GoogleMobileAds.Api.MobileAds
    // class.
    //
    // Interface for the MobileAds class
    public interface IMobileAdsClient
    {
        // Called at application start to initialize the mobile ads SDK.
        void Initialize(string appId);

        // Corresponds to the MobileAds's SetApplicationVolume method
        void SetApplicationVolume(float volume);

        // Corresponds to the MobileAds's SetApplicationMuted method
        void SetApplicationMuted(bool muted);

        // Corresponds to the MobileAds's SetiOSAppPauseOnBackground method
        void SetiOSAppPauseOnBackground(bool pause);
    }
}
