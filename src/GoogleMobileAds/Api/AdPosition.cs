namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Enumerates the positions that can be passed to CreateBannerView that dictate where
    /// banner Views will be automatically rendered onscreen by the Google Mobile Ads SDK.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Members take implicit values, Top 0 through Center 6, so inserting or reordering entries
        /// changes those numbers.
        /// </summary>
        Top,          /// Position a banner ad view at the top of the screen
        Bottom,        /// Position a banner ad view at the bottom of the screen
        TopLeft,       /// Position a banner ad view in the top left of the screen
        TopRight,      /// Position a banner ad view in the top right of the screen
        BottomLeft,    /// Position a banner ad view in the bottom left of the screen
        BottomRight,   /// Position a banner ad view in the bottom right of the screen
        Center         /// Position a banner ad view in the center of the screen
    }
}
