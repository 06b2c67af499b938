namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Enumerates the supported client gender settings.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Implicit values: Unknown 0, Male 1, Female 2.
        /// </summary>
        Unknown,  /// Unkown Gender.
        Male,     /// Male Gender.
        Female    /// Female Gender.
    }
}
