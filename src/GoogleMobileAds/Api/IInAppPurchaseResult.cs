namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Exposes methods to finish an In-App Purchase.
    /// </summary>
    public interface IInAppPurchaseResult
    {
        /// <summary>
        /// Completes a purchase.
        /// </summary>
        void FinishPurchase();

        /// <summary>
        /// Gets the product identifier.
        /// </summary>
        /// <value>The product identifier.</value>
        string ProductId { get; }
    }
}
