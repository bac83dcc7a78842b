/*
 * Manages in-game ads for one of three networks, chosen by redPublicidad, and turns them all off
 * when the stored usarPublicidad flag is false. Awake reads that flag from SecuredPlayerPrefs, and
 * OnEnable then sets up only the selected network. The public Crear and MoreGames methods show
 * popups, banners, fullscreen ads or more-games pages. RevMob calls back through the
 * IRevMobListener methods, and a fullscreen ad that is shown pauses a running game through juego.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Api;

public class Publicidad : MonoBehaviour, IRevMobListener
{
		/// <summary>
		/// Gates CrearFullscreen only; when it is false, no fullscreen ad is shown on any network.
		/// </summary>
		public bool admobActivo;
		public bool usarPublicidad = true;
		public bool lanzarMenuInicial=true;
		public enum RedPublicidad
		{
				admob,
				revmob,
				charboost}
		;

		private RevMob revmob;
		private RevMobFullscreen fullscreen;
		private RevMobPopup popup;
		private RevMobLink adLink;
		private BannerView admobBannerView;
		private InterstitialAd admobInterstitial;
		
		public Juego juego;
		private string nombreScript;
		public RedPublicidad redPublicidad;
		private bool revmob_chartboost = true;
		/// <summary>
		/// Maps a platform name to its RevMob app id; the whole table is passed to RevMob.Start.
		/// </summary>
		private static readonly Dictionary<string, string> appIds =  new Dictionary<string, string> {
				{ "Android", "YOUR_REVMOB_ANDROID_APP_ID" },
				{ "IOS", "YOUR_REVMOB_IOS_APP_ID" }
		};
		
		
		/// <summary>
		/// Seconds summed by MoreAppsCb across its retries; retrying stops once this reaches 5.
		/// </summary>
		float tiempoCache;
		
		void OnApplicationFocus()
		{
		}
		public void QuitarPublicidadJuego ()
		{
				// Stores the flag and saves at once, so Awake on the next launch reads false and
				// OnEnable sets up no network.
				SecuredPlayerPrefs.SetBool ("usarPublicidad", false);
				usarPublicidad = false;
				SecuredPlayerPrefs.Save ();
		}
		

		void Awake ()
		{
				
				// The secret key is set before the first read so GetBool can read the stored
				// value; a missing value defaults to true, ads on.
				SecuredPlayerPrefs.SetSecretKey ("YOUR_SECRET_KEY");
				usarPublicidad = SecuredPlayerPrefs.GetBool ("usarPublicidad", true);
				
				if( usarPublicidad) {
				
				}else{
						print ("Version sin ads ");
				}
		}
		
		void ConfigurarAdmob ()
		{
		}

		void ConfigurarRevmob ()
		{
				// El nombre del objeto que tiene este script , para que se le manden los mensajes
				revmob = RevMob.Start (appIds, gameObject.name);
		}
	
		void ConfigurarChartboost ()
		{
				
		}
		//se ejecuta solo en el primer frame
		void Start ()
		{
		}
	
		
		void OnEnable ()
		{
				// Awake runs before OnEnable, so this sees the stored flag. Only the network
				// chosen in redPublicidad is configured, which leaves revmob null for the other
				// two.
				if (usarPublicidad) {
						
						if (redPublicidad == Publicidad.RedPublicidad.admob)
								ConfigurarAdmob ();
						
						if (redPublicidad == Publicidad.RedPublicidad.charboost)
								ConfigurarChartboost ();
						
						
						if (redPublicidad == Publicidad.RedPublicidad.revmob) 
								ConfigurarRevmob ();
						
						
				}
		}
		
		void OnDisable ()
		{
				if (redPublicidad == Publicidad.RedPublicidad.charboost) {
						// remove all delegates on scene change
						Chartboost.CBManager.didShowInterstitialEvent -= didShowInterstitialEvent;
						Chartboost.CBManager.didClickInterstitialEvent -= didClickInterstitialEvent;
						Chartboost.CBManager.didCloseMoreAppsEvent -= didCloseMoreAppsEvent;
				}
		}
		
		
		// acciones chartboost
		
		public void MoreGamesCB ()
		{
				if (usarPublicidad && redPublicidad == Publicidad.RedPublicidad.charboost)
						Chartboost.CBBinding.showMoreApps ();
		}
		
		
		/// <summary>
		/// Retries once per frame until Chartboost has the more-apps page cached, then shows it.
		/// Each pass adds one frame's deltaTime, so at 60 fps about 300 passes fit under the
		/// 5-second limit; after that it ends without showing anything.
		/// </summary>
		IEnumerator MoreAppsCb ()
		{
				tiempoCache += Time.deltaTime;
				yield return new WaitForEndOfFrame ();
				if (tiempoCache < 5) {
						if (Chartboost.CBBinding.hasCachedMoreApps ()) {
								print ("mostrar more apps ");
								Chartboost.CBBinding.showMoreApps ();
						} else {
								
								print ("buscar more apps ");
								StartCoroutine (MoreAppsCb ());
						}
				}
		}
		
		
		// Acciones de revmob
		public void InformacionRevmob ()
		{
				revmob.PrintEnvironmentInformation ();
		}
		
		public void CrearPopUp ()
		{
				if (usarPublicidad && redPublicidad == Publicidad.RedPublicidad.revmob) {
						// The popup is shown at once and the reference dropped, so nothing here
						// can hide it later.
						popup = revmob.CreatePopup ();
						popup.Show ();
						popup = null;
				}
				
		}
		public void MoreGamesRm ()
		{
				revmob.CreateAdLink ();
				revmob.OpenAdLink ();
		}
		
		RevMobBanner banner;
		
		public void CrearBanner(RevMob.Position posicion, Rect rectangulo){
			// revmob is only set when RevMob was configured in OnEnable, so the other networks
			// skip the banner.
			if(usarPublicidad && revmob !=null) {
				print(" crear banner  android ");
				// Each rectangle value is cast to int, dropping the fraction: an x of 10.7 becomes
				// 10. The banner is kept so DestuirBanner can release it.
				banner = revmob.CreateBanner (posicion,  
				(int)rectangulo.x, (int)rectangulo.y, (int)rectangulo.width, (int)rectangulo.height);
				banner.Show ();
			}
		}
		
		public void CrearFullscreen ()
		{
				if (!usarPublicidad)
						return;
				if (!admobActivo)
						return;
				
				// On any other platform, the editor included, nothing is shown.
				if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
						if (redPublicidad == Publicidad.RedPublicidad.revmob) {
								fullscreen = revmob.CreateFullscreen ();
								fullscreen.Show ();
								fullscreen = null;
						}
						
						if (redPublicidad == Publicidad.RedPublicidad.charboost) {			
								Chartboost.CBBinding.showInterstitial (string.Empty);
						}
						
						if (redPublicidad == Publicidad.RedPublicidad.admob) {
								
								string adUnitId = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
								// A new interstitial is made and loaded on every call; once the
								// network answers, its Loaded event shows it through
								// HandleInterstitialLoaded.
								admobInterstitial = new InterstitialAd (adUnitId);
								admobInterstitial.LoadAd (createAdRequest ());
								
								admobInterstitial.AdLoaded += new  EventHandler<EventArgs> (HandleInterstitialLoaded);
						}
				} 
		}
		
		
		public   void HandleInterstitialLoaded (object sender, EventArgs args)
		{
				print ("HandleInterstitialLoaded event received.");
				// Shows the interstitial that CrearFullscreen created last, since that is what the
				// field holds.
				admobInterstitial.Show ();
		}
		private  AdRequest createAdRequest ()
		{
				return new AdRequest.Builder ()
						.AddTestDevice ("2.1")
						.TagForChildDirectedTreatment (false)
						.AddExtra ("color_bg", "9B30FF")
						.Build ();
		}
		
		
		public void DestuirBanner ()
		{
				
				if (usarPublicidad && banner !=null) {
						banner.Release ();
				}
		}
		
		// Callbacks RevMob
		
		public void AdDidReceive (string revMobAdType)
		{
				print (">>> AdDidReceive: " + revMobAdType);
		}
		
		public void AdDidFail (string revMobAdType)
		{
				print (">>> AdDidFail: " + revMobAdType); 
		}
		
		public void AdDisplayed (string revMobAdType)
		{
				print (">>> AdDisplayed: " + revMobAdType);	
				
				// Banners leave the game running; any other ad shown while the Juego scene is in
				// its playing state pauses it through the game menu.
				if (revMobAdType == "Banner") {
						return;
				}
				if (Application.loadedLevelName == "Juego")
						if (juego.EstaEstadoJugando ()) {		
								juego.menuJuego.ClicPausa ();
						}
				
		}
		
		public void UserClickedInTheAd (string revMobAdType)
		{
				print (">>> AdClicked: " + revMobAdType); 
		}
		
		public void UserClosedTheAd (string revMobAdType)
		{
				print (">>> AdClosed: " + revMobAdType);
		}
		
		public void InstallDidReceive (string message)
		{
				print (">>> InstallDidReceive: " + message); 
		}
		
		public void InstallDidFail (string message)
		{
				print (">>> InstallDidFail: " + message);  
		}
		
		
		// ******** Chartboost
		void didFailToLoadInterstitialEvent (string location)
		{
				Debug.Log ("didFailToLoadInterstitialEvent: " + location);
		}
	
		void didDismissInterstitialEvent (string location)
		{
				Debug.Log ("didDismissInterstitialEvent: " + location);
		}
	
		void didCloseInterstitialEvent (string location)
		{
				Debug.Log ("didCloseInterstitialEvent: " + location);
		}
	
		void didClickInterstitialEvent (string location)
		{
				Debug.Log ("didClickInterstitialEvent: " + location);
		}
	
		void didCacheInterstitialEvent (string location)
		{
				Debug.Log ("didCacheInterstitialEvent: " + location);
		}
	
		void didShowInterstitialEvent (string location)
		{
				Debug.Log ("LLego publicidad de Chartboost: " + location);
				// Passes an empty type so AdDisplayed treats Chartboost interstitials as
				// non-banners and pauses a running game.
				AdDisplayed (string.Empty);
		}
	
	
	
	
		void didFailToLoadMoreAppsEvent ()
		{
				Debug.Log ("didFailToLoadMoreAppsEvent");
		}
	
		void didDismissMoreAppsEvent ()
		{
				Debug.Log ("didDismissMoreAppsEvent");
		}
	
		void didCloseMoreAppsEvent ()
		{
				Debug.Log ("didCloseMoreAppsEvent");
		}
	
		void didClickMoreAppsEvent ()
		{
				Debug.Log ("didClickMoreAppsEvent");
		}
	
		void didCacheMoreAppsEvent ()
		{
				Debug.Log ("didCacheMoreAppsEvent");
		}
	
		void didShowMoreAppsEvent ()
		{
				Debug.Log ("didShowMoreAppsEvent");
		}
		
}
