/*
 * Runs the options menu, choosing a portrait or landscape interface once in Awake and storing that
 * choice in tipoPanel. Every panel, title and button array is indexed by tipoPanel, so each needs
 * one entry per orientation in enum order. ActivarPanel hides the panel tracked in panelAnterior
 * and shows the requested one; ClicBtnCerrar hides them all, restores the parent panel given
 * through ConfigurarPanelPapaAnterior and removes the ad banner.
 */
using UnityEngine;

public class MenuOpciones : MonoBehaviour {
	public AdministradorItems adminItems;
	public Publicidad publicidad;
	private bool isPortrait = false;
	public GameObject interfazPortrait;
	public GameObject interfazLandScape;
	public Diccionario diccionario;
	public GameObject[] botonLogros;
	public GameObject[] botonIAP;
	public UIAnchor[] botonPanelTienda;
	public GameObject[] moreGames;
	public bool exportarChina;
	public Texture2D texturaFondo;
		
	public enum OrientacionPanel{
		PanelPortrait,
		PanelLandscape
	}
	/// <summary>
	/// Static, so the orientation chosen by one instance is seen by all; index 0 is portrait and 1
	/// is landscape.
	/// </summary>
	public static OrientacionPanel tipoPanel = OrientacionPanel.PanelPortrait;
		
	public GameObject[] panelOpciones;
	public GameObject[] panelSession;
	public GameObject[] panelTienda;
	public GameObject[] panelIAP;
	public GameObject[] panelPuntajes;
	public GameObject[] panelLogros;
	public GameObject[] panelConfiguracion;
	private GameObject anteriorPapaPanel;
	public GameObject panelAnterior;
	public UILabel[] labelTituloPanel;

	public PanelLogros scriptPanelLogros;
	public PanelTienda scriptPanelTienda;
	public PanelPuntajes scriptPanelPuntajes;
	public PanelLogin scriptPanelLogin;

    public GUIText debugconexion;
	string nickname = "nickname";

	public bool usarIAP = true;
	public bool usarGooglePlay = true;

	// Facebook login
	public string btnFacebook = "btnFacebook";
	public string btnGoogle = "btnGoogle";
	public string btnRaldedor = "btnRaldedor";

	/// <summary>
	/// On Android and iOS, tablets are forced to landscape and phones to portrait; elsewhere the
	/// window's aspect decides, with a square window counting as portrait.
	/// </summary>
	private void DetectarTipoPantalla(){
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer){
			if(IsTablet()){
				isPortrait = false;
				Screen.orientation = ScreenOrientation.Landscape;
			}else{
				isPortrait = true;
				Screen.orientation = ScreenOrientation.Portrait;
			}
		}else{
			if(Screen.width > Screen.height)
			{
				isPortrait = false;
			}else{
				isPortrait = true;
			}
		}
	}

	private void ConfigurarPaneles(){
		if(isPortrait == true){
			interfazLandScape.SetActive(false);
			interfazPortrait.SetActive(true);
			tipoPanel = OrientacionPanel.PanelPortrait;
		}else{
			interfazPortrait.SetActive(false);
			interfazLandScape.SetActive(true);
			tipoPanel = OrientacionPanel.PanelLandscape;
		}
	}

	/// <summary>
	/// Awake runs before Start, so tipoPanel is set before Start indexes any panel array.
	/// </summary>
	void Awake(){	
		DetectarTipoPantalla();
		ConfigurarPaneles();

		if(usarGooglePlay == false){
			botonIAP[0].SetActive(false);
			botonIAP[1].SetActive(false);
			botonLogros[0].SetActive(false);
			botonLogros[1].SetActive(false);
			// Multiplying by -2 mirrors and doubles the offset, for example 0.25 becomes -0.5.
			botonPanelTienda[0].relativeOffset.x *=-2;
			botonPanelTienda[1].relativeOffset.x *=-2;
		}
		if(exportarChina ==true){
			moreGames[0].SetActive(false);
			moreGames[1].SetActive(false);
		}
		
	}
	
	/// <summary>
	/// The 450 by 80 banner at the top left is created only on Android or iOS and only when
	/// exportarChina is false.
	/// </summary>
	public void ActivarMenuOpciones(){
		scriptPanelLogin.Init();
		panelOpciones[(int)tipoPanel].SetActive(true);
		if(exportarChina == false){
			Rect posicion = new Rect(0,0,450,80);
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
				publicidad.CrearBanner(RevMob.Position.TopLeft,posicion);
			}	
		}
	}
	
	public void Start () {
		adminItems.CargarCantidadItems();


		// Falls back to "Guest" when no nickname has been stored.
		nickname = PlayerPrefs.GetString("nickname","Guest");

		// A stored name of exactly "Guest_" gets the seconds since startup appended.
		if(nickname == "Guest_" ){
			nickname += Time.time.ToString();
		}

		// The session panel starts as the tracked panel, with the options menu hidden.
		panelAnterior = panelSession[(int)tipoPanel];
		panelOpciones[(int)tipoPanel].SetActive(false);
	}	

	void OnEnable(){
	}
	void OnDisable(){
	}
	
	/// <summary>
	/// Assumes panelAnterior is set, which Start guarantees.
	/// </summary>
	public void ActivarPanel(GameObject[] panel){
		panelAnterior.SetActive(false);
		panel[(int)tipoPanel].SetActive(true);
		panelAnterior = panel[(int)tipoPanel];
	}
	public void ClicPanelSession(){
		AsignarTituloPanel("Session");
		scriptPanelLogin.Init();
		ActivarPanel(panelSession);
	}
	public void ClicPanelTienda(){
		AsignarTituloPanel("Store");
		scriptPanelTienda.Init();
		ActivarPanel(panelTienda);
	}
	public void ClicPanelIAP(){		
		AsignarTituloPanel("Buy Coins");
		ActivarPanel(panelIAP);
	}
	
	public void ClicPanelPuntajes(){
		scriptPanelPuntajes.Init();
		AsignarTituloPanel("Leaderboard");
		ActivarPanel(panelPuntajes);
	}
	public void ClicPanelLogros(){

		AsignarTituloPanel("Achievement");
		ActivarPanel(panelLogros);
		scriptPanelLogros.Init();
	}
	public void ClicPanelConfiguracion(){
		print ("click panel de configuracion ");
		AsignarTituloPanel("settings");
		ActivarPanel(panelConfiguracion);
	}
	
	/// <summary>
	/// anteriorPapaPanel must have been set through ConfigurarPanelPapaAnterior before closing.
	/// </summary>
	public void ClicBtnCerrar(){
		DesactivarTodosPaneles();
		panelSession[(int)tipoPanel].SetActive(true);
		panelOpciones[(int)tipoPanel].SetActive(false);
		anteriorPapaPanel.SetActive(true);
		panelAnterior = panelSession[(int)tipoPanel];
		publicidad.DestuirBanner();
	}
	
	public void ConfigurarPanelAnterior(GameObject panel){
		panelAnterior = panel;
	}
	public void ConfigurarPanelPapaAnterior(GameObject panel){
		anteriorPapaPanel = panel;
	}
	
	/// <summary>
	/// Sets both the displayed and the English text, then lets diccionario translate the label.
	/// </summary>
	private void AsignarTituloPanel(string titulo){
		labelTituloPanel[(int)tipoPanel].text = titulo;
		labelTituloPanel[(int)tipoPanel].textoIngles = titulo;
		diccionario.Traductor(labelTituloPanel[(int)tipoPanel]);
	}
	
	public void DesactivarTodosPaneles(){
		
		panelSession[(int)tipoPanel].SetActive(false);
		panelPuntajes[(int)tipoPanel].SetActive(false);
		panelLogros[(int)tipoPanel].SetActive(false);
		panelIAP[(int)tipoPanel].SetActive(false);
		panelConfiguracion[(int)tipoPanel].SetActive(false);
		panelTienda[(int)tipoPanel].SetActive(false);
	}
	
	public enum Servidor{
		Google,
		Raldedor,
		Apple
	}
	
	/// <summary>
	/// Other panels are hidden by DesactivarTodosPaneles, so panelAnterior is pointed at the
	/// leaderboard before ActivarPanel hides and reshows it.
	/// </summary>
	public void ActivarPanelPuntajes(){
		DesactivarTodosPaneles();
		scriptPanelPuntajes.Init();
		panelAnterior = panelPuntajes[(int)tipoPanel];
		ActivarPanel(panelPuntajes);
	}

	private void ActivarMenuPapa(){
	}

	void OnConectadoGoogle(){
	}

	public bool ConectadoGooglePlus(){
		return false;
	}

	#region Facebook

	#region Compartir Facebook
	public void CompartirFacebook(string _linkCaption,string _linkName,string _link){
    }
	#endregion

	#region Login FB

	public void CallFBLogin(){
        
    }

	void OnInitComplete()
	{
		Debug.Log("FB.Init completed");

		CallGetAuthResponse();
	}
	void OnHideUnity(bool isGameShown)
	{
		Debug.Log("Is game showing? " + isGameShown);
	}

	private void CallGetAuthResponse()
	{
    }

	#endregion

	#region Instalaciones
	private void CallFBPublishInstall(){
    }
	#endregion
	#endregion

	/// <summary>
	/// Computes the diagonal in inches from pixels and DPI, for example 1280 by 800 pixels at 160
	/// DPI gives 8 by 5 inches and a diagonal of about 9.4, which counts as a tablet. Any exception
	/// counts as a phone.
	/// </summary>
	private bool IsTablet() 
	{
		// Compute screen size

		try{
			float screenWidth = DisplayMetricsAndroid.WidthPixels / DisplayMetricsAndroid.XDPI;
			float screenHeight = DisplayMetricsAndroid.HeightPixels / DisplayMetricsAndroid.YDPI;
			double size = Mathf.Sqrt(Mathf.Pow(screenWidth, 2) + Mathf.Pow(screenHeight, 2));
			
			return size >= 8;
		}catch{
			return false;
		}
	}
}
