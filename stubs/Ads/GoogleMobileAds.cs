// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): the types the game names; no ads are shown.
using System;

namespace GoogleMobileAds.Api
{
	public class BannerView { }

	public class InterstitialAd { }

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message;
	}
}
