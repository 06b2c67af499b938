namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Enumerates various native ad types for ad requests
    /// </summary>
    public enum NativeAdType
    {
        /// A native ad template defined on the AdMob web console.
        CustomTemplate
    }
}
