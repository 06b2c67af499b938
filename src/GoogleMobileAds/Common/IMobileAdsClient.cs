namespace GoogleMobileAds.Common
{
    /// <summary>
    /// A single SDK initialization call that takes the app id string.
    /// </summary>
    public interface IMobileAdsClient
    {
        /// <summary>Calls the mobile ads SDK's initialization method.</summary>
        void Initialize(string appId);
    }
}
