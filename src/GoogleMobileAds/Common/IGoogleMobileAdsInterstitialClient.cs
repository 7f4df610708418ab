using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Interface for the native bindings to communicate with the interstitial client.
    /// </summary>
    internal interface IGoogleMobileAdsInterstitialClient
    {
        /// <summary>
        /// Creates a InterstitialAd with the specified ad unit ID.
        /// </summary>
        /// <param name="adUnitId">The ad unit ID.</param>
        void CreateInterstitialAd(string adUnitId);

        /// <summary>
        /// Loads an InterstitialAd.
        /// </summary>
        /// <param name="request">A request to load an ad into the InterstitialAd.</param>
        void LoadAd(AdRequest request);

        /// <summary>
        /// Determines whether an InterstitialAd is loaded.
        /// </summary>
        /// <returns><c>true</c> if the InterstitialAd is loaded; otherwise, <c>false</c>.</returns>
        bool IsLoaded();

        /// <summary>
        /// Shows the InterstitialAd.
        /// </summary>
        void ShowInterstitial();

        /// <summary>
        /// Destroys an InterstitialAd.
        /// </summary>
        void DestroyInterstitial();

      
        /// <summary>
        /// Sets the I.A.P. handler.
        /// </summary>
        /// <param name="listener">The I.A.P. listener.</param>
        /// <param name="androidPublicKey">The ANDROID public key.</param>
        void SetInAppPurchaseParams(IInAppPurchaseListener listener, string androidPublicKey);

    }

    /// <summary>
    /// The internal bridge that the native code calls to pass purchase events back to the managed
    /// handler.
    /// </summary>
    internal interface IInAppPurchaseListener
    {
        /// <summary>
        /// Passes on a finished purchase result to whatever IInAppPurchaseHandler is registered.
        /// </summary>
        void FireOnInAppPurchaseFinished(IInAppPurchaseResult result);

        /// <summary>
        /// Lets the native side ask whether a purchase is valid before it is finished. A false
        /// result means the purchase should be finished through its result.
        /// </summary>
        bool FireIsValidPurchase(string sku);
    }
}
