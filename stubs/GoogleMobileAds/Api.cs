// Stand-in for the Google Mobile Ads SDK's banner API (GoogleMobileAds.Api.AdSize, AdRequest,
// BannerView), as MenuManagerScript.RequestBanner calls it. An ad service is not rebuilt: the
// banner works through IGoogleMobileAdsBannerClient, here the stand-in client, and no ad is fetched.
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public int Width { get; }
        public int Height { get; }

        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }
    }

    public class AdRequest
    {
        AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class BannerView
    {
        readonly IGoogleMobileAdsBannerClient client = new StandInBannerClient();

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            client.CreateBannerView(adUnitId, adSize, position);
        }

        public void LoadAd(AdRequest request) => client.LoadAd(request);
    }
}
