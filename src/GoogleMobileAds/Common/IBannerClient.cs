using GoogleMobileAds.Api;
using System;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// A banner is created by named position or by x and y, then loaded, shown, hidden or
    /// destroyed. Load results and user interaction arrive through the five events.
    /// </summary>
    public interface IBannerClient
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

        /// <summary>Calls the mobile ads SDK's create banner view method.</summary>
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        /// <summary>Calls the mobile ads SDK's create banner view method.</summary>
        void CreateBannerView(string adUnitId, AdSize adSize, int x, int y);

        /// <summary>Calls the mobile ads SDK's load ad method.</summary>
        void LoadAd(AdRequest request);

        /// <summary>Calls the mobile ads SDK's show banner view method.</summary>
        void ShowBannerView();

        /// <summary>Calls the mobile ads SDK's hide banner view method.</summary>
        void HideBannerView();

        /// <summary>Calls the mobile ads SDK's destroy banner view method.</summary>
        void DestroyBannerView();
    }
}
