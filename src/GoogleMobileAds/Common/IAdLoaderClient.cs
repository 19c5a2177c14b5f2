using System;

namespace GoogleMobileAds.Common
{
    // These interfaces define the common top layer API that is exposed to the user.
    // The actual per-platform implementations are instantiated by the GoogleMobileAds.Api.AdLoader
    // class.
    //
    // Interface for the AdLoader class
    public interface IAdLoaderClient
    {
        event EventHandler<GoogleMobileAds.Api.AdFailedToLoadEventArgs> OnAdFailedToLoad;
        event EventHandler<GoogleMobileAds.Api.CustomNativeEventArgs>
            OnCustomNativeTemplateAdLoaded;

        /// <summary>
        /// Returns nothing; success or failure reaches callers only through the two events above.
        /// </summary>
        void LoadAd(GoogleMobileAds.Api.AdRequest request);
    }
}
