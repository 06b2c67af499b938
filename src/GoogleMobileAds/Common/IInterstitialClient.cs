using GoogleMobileAds.Api;
using System;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// LoadAd returns nothing, so outcomes arrive through the events. IsLoaded reports whether an
    /// ad is ready for ShowInterstitial.
    /// </summary>
    public interface IInterstitialClient
    {
        /// <summary>Called when an ad is received.</summary>
        event EventHandler<EventArgs> OnAdLoaded;

        /// <summary>Called when an ad request failed.</summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>Called when an ad occupies the screen.</summary>
        event EventHandler<EventArgs> OnAdOpening;

        /// <summary>Called when an ad is closed and goes away.</summary>
        event EventHandler<EventArgs> OnAdClosed;

        /// <summary>Called when an ad is about to replace the entire application, such as with the
        /// app store or web browser.</summary>
        event EventHandler<EventArgs> OnAdLeavingApplication;

        /// <summary>Calls the mobile ads SDK's create interstitial ad method.</summary>
        void CreateInterstitialAd(string adUnitId);

        /// <summary>Calls the mobile ads SDK's load ad method.</summary>
        void LoadAd(AdRequest request);

        /// <summary>Calls the mobile ads SDK's is loaded method.</summary>
        bool IsLoaded();

        /// <summary>Calls the mobile ads SDK's show interstitial method.</summary>
        void ShowInterstitial();

        /// <summary>Calls the mobile ads SDK's destroy interstitial method.</summary>
        void DestroyInterstitial();
    }
}
