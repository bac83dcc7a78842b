// Stand-in for the Google Mobile Ads plug-in's BannerView, AdSize and AdPosition: shows nothing, prints what it would show.
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Top, Bottom, TopLeft, TopRight, BottomLeft, BottomRight, Center }

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize(320, 50);
		public static readonly AdSize SmartBanner = new AdSize(-1, -2);

		public AdSize(int width, int height)
		{
			Width = width;
			Height = height;
		}

		public int Width { get; private set; }
		public int Height { get; private set; }

		public override string ToString()
		{
			return this == SmartBanner ? "smart banner" : Width + "x" + Height;
		}
	}

	public class BannerView
	{
		readonly string adUnitId;
		readonly AdSize tamano;
		readonly AdPosition posicion;
		bool destruido;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			this.adUnitId = adUnitId;
			tamano = adSize;
			posicion = position;
			Debug.Log("AdMob: banner " + adUnitId + " (" + adSize + ") created at " + position);
		}

		public void Show()
		{
			if (!destruido)
				Debug.Log("AdMob: would show banner " + adUnitId + " (" + tamano + ") at " + posicion);
		}

		public void Hide()
		{
			if (!destruido)
				Debug.Log("AdMob: banner " + adUnitId + " hidden");
		}

		public void Destroy()
		{
			if (!destruido)
				Debug.Log("AdMob: banner " + adUnitId + " destroyed");
			destruido = true;
		}
	}
}
