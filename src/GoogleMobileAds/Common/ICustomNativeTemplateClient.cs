using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    // Interface for the CustomNativeTemplateAd class
    public interface ICustomNativeTemplateClient
    {
        // Corresponds to the CustomNativeTemplateAd's GetTemplateId method
        string GetTemplateId();

        // Corresponds to the CustomNativeTemplateAd's GetImageResource method
        byte[] GetImageByteArray(string key);

        // Corresponds to the CustomNativeTemplateAd's GetAvailableAsset method
        List<string> GetAvailableAssetNames();

        // Corresponds to the CustomNativeTemplateAd's GetText method
        string GetText(string key);

        // Corresponds to the CustomNativeTemplateAd's PerformClick method
        void PerformClick(string assetName);

        // Corresponds to the CustomNativeTemplateAd's RecordImpression method
        void RecordImpression();
    }
}
