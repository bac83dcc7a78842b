// Stand-in for the Google Mobile Ads plug-in's BannerView: the game only keeps a field of this type.
namespace GoogleMobileAds.Api
{
	public class BannerView
	{
	}
}
