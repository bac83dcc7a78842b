// Stand-in for the Chartboost ads plug-in (CBBinding, CBManager): shows nothing, prints what it would show,
// and raises the show events on the next frame, as the real plug-in's callbacks arrive.
using System;
using UnityEngine;

namespace Chartboost
{
	// Only the show events are ever raised; the others exist for the listeners.
#pragma warning disable 0067
	public static class CBManager
	{
		public static event Action<string> didClickInterstitialEvent;
		public static event Action<string> didShowInterstitialEvent;

		public static event Action didCloseMoreAppsEvent;
		public static event Action didShowMoreAppsEvent;
#pragma warning restore 0067

		internal static void MostroInterstitial(string location)
		{
			if (didShowInterstitialEvent != null)
				didShowInterstitialEvent(location);
		}

		internal static void MostroMoreApps()
		{
			if (didShowMoreAppsEvent != null)
				didShowMoreAppsEvent();
		}
	}

	public static class CBBinding
	{
		/// <summary>The stand-in always has its (empty) more-apps page ready.</summary>
		public static bool hasCachedMoreApps()
		{
			return true;
		}

		public static void showMoreApps()
		{
			Debug.Log("Chartboost: would show the more-apps page");
			EngineHost.Later(CBManager.MostroMoreApps);
		}

		public static void showInterstitial(string location)
		{
			Debug.Log("Chartboost: would show an interstitial at location \"" + location + "\"");
			EngineHost.Later(() => CBManager.MostroInterstitial(location));
		}
	}
}
