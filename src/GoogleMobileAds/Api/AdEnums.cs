namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Specify the screen position in which the ad will be placed.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Place the ad at the top of the screen.
        /// </summary>
        Top = 0,
        /// <summary>
        /// Place the ad at the bottom of the screen.
        /// </summary>
        Bottom = 1,
        /// <summary>
        /// Place the ad at the top of the screen and aligned to the left.
        /// </summary>
        TopLeft = 2,
        /// <summary>
        /// Place the ad at the top of the screen and aligned to the right.
        /// </summary>
        TopRight = 3,
        /// <summary>
        /// Place the ad at the bottom of the screen and aligned to the left.
        /// </summary>
        BottomLeft = 4,
        /// <summary>
        /// Place the ad at the bottom of the screen and aligned to the right.
        /// </summary>
        BottomRight = 5,
        /// <summary>
        /// Place the ad at the center of the screen and aligned to the center.
        /// </summary>
        Center = 6
    }

    /// <summary>
    /// Specifies valid native ad types.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Custom native ad type.
        /// </summary>
        CustomTemplate,
    }

    /// <summary>
    /// Numbers are explicit, so reordering members changes no value; casting an int outside 0-2
    /// still compiles and yields an unnamed Gender.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown is 0, so default(Gender) and an unset Gender field read as Unknown.
        /// </summary>
        Unknown = 0,
        Male = 1,
        Female = 2
    }
}  // namespace GoogleMobileAds.Api
