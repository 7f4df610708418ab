namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Interface callbacks to IAPs.
    /// </summary>
    public interface IInAppPurchaseHandler
    {
        /// <summary>
        /// Completes an in-app-purchase.
        /// </summary>
        /// <param name="result">
        /// The in-app-purchase result.
        /// </param>
        void OnInAppPurchaseFinished(IInAppPurchaseResult result);

        /// <summary>
        /// Validator of purchases, only valid purchases can be
        /// finished, it the purchase is invalid, it should be
        /// finished by calling the Finish() method of the
        /// purchase result.
        /// </summary>
        /// <returns>
        /// <c>true</c>, if purchase is valid, <c>false</c> otherwise.
        /// </returns>
        /// <param name="sku">The product id for the I.A.P.</param>
        bool IsValidPurchase(string sku);

        /// <summary>
        /// Gets the android public key.
        /// </summary>
        /// <value>The ANDROID public key.</value>
        string AndroidPublicKey { get; }
    }
}
