// Stand-in for the native side of a banner (IGoogleMobileAdsBannerClient): it keeps what it was
// asked, where a host can read it, and shows nothing, since no ad service is reached.
using System.Collections.Generic;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    public class StandInBannerClient : IGoogleMobileAdsBannerClient
    {
        /// <summary>Every banner client made in this process, oldest first.</summary>
        public static readonly List<StandInBannerClient> Created = new List<StandInBannerClient>();

        public string AdUnitId { get; private set; }
        public AdSize Size { get; private set; }
        public AdPosition Position { get; private set; }
        public List<AdRequest> Loads { get; } = new List<AdRequest>();

        public StandInBannerClient()
        {
            Created.Add(this);
        }

        public void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            AdUnitId = adUnitId;
            Size = adSize;
            Position = position;
        }

        public void LoadAd(AdRequest request) => Loads.Add(request);

        public void ShowBannerView()
        {
        }

        public void HideBannerView()
        {
        }

        public void DestroyBannerView()
        {
        }
    }
}
