using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Interface for the native bindings that communicate the results of banner
    /// events.
    /// </summary>
    internal interface IAdListener
    {
        /// <summary>
        /// Fired when an ad is received.
        /// </summary>
        void FireAdLoaded();

        /// <summary>
        /// Fired when an ad request failed to load.
        /// </summary>
        /// <param name="message">Message describing the reason of the load fail.
        /// </param>
        void FireAdFailedToLoad(string message);

        /// <summary>
        /// Fired when device starts presenting the screen an ad will get rendered
        /// onto. An impression will be recorded soon after.
        /// </summary>
        void FireAdOpened();

        /// <summary>
        /// Fired when an ad UI is starting to leave the application.
        /// </summary>
        void FireAdClosing();

        /// <summary>
        /// Fired when full-screen content is dismissed.
        /// </summary>
        void FireAdClosed();

        /// <summary>
        /// Fired when user is taken out of the application after clicking an ad.
        /// </summary>
        void FireAdLeftApplication();

    }

    /// <summary>
    /// Interface for the native bindings to communicate with GoogleMobileAdsBannerClient.
    /// </summary>
    internal interface IGoogleMobileAdsBannerClient
    {
        /// <summary>
        /// Creates a BannerView with the specified ad unit ID.
        /// </summary>
        /// <param name="adUnitId">The ad unit ID</param>
        /// <param name="adSize">The AdSize for the ad to request</param>
        /// <param name="position">The banner position</param>
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        /// <summary>
        /// Loads the ad.
        /// </summary>
        /// <param name="request">A request to load an ad into the BannerView.</param>
        void LoadAd(AdRequest request);

        /// <summary>
        /// Shows the bannerView.
        /// </summary>
        void ShowBannerView();

        /// <summary>
        /// Hides the BannerView from the screen.
        /// </summary>
        void HideBannerView();

        /// <summary>
        /// Destroys the BannerView and all resources associated with it.
        /// </summary>
        void DestroyBannerView();
    }
}
