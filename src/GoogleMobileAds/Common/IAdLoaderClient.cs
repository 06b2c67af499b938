using GoogleMobileAds.Api;
using System;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// LoadAd returns nothing, so success or failure is reported only through the two events.
    /// </summary>
    public interface IAdLoaderClient
    {
        /// <summary>Called when an AdLoader fails to load an ad.</summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>Called when a custom native template ad is received.</summary>
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        /// <summary>Loads an ad with the provided AdRequest.</summary>
        void LoadAd(AdRequest request);
    }
}
