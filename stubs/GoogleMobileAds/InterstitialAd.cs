// Stand-in for the Google Mobile Ads plug-in's InterstitialAd: shows nothing, prints what it would show,
// and raises AdLoaded on the frame after LoadAd.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class InterstitialAd
	{
		readonly string adUnitId;
		bool cargado;

		public event EventHandler<EventArgs> AdLoaded;

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			Debug.Log("AdMob: interstitial " + adUnitId + " loading (" + request + ")");
			EngineHost.Later(() => {
				cargado = true;
				Debug.Log("AdMob: interstitial " + adUnitId + " loaded");
				if (AdLoaded != null)
					AdLoaded(this, EventArgs.Empty);
			});
		}

		public bool IsLoaded()
		{
			return cargado;
		}

		/// <summary>Prints the interstitial it would show; nothing is shown before the ad has loaded.</summary>
		public void Show()
		{
			if (!IsLoaded())
			{
				Debug.Log("AdMob: interstitial " + adUnitId + " not loaded yet, nothing shown");
				return;
			}
			Debug.Log("AdMob: would show interstitial " + adUnitId);
			cargado = false;
		}
	}
}
