/*
 * Runs the in-game heads-up display. Awake rescales and repositions every GUITexture in guiObjects
 * against a 1280x800 reference, swapped to 800x1280 in portrait. Start then fixes five button
 * rectangles in screen pixels from whatever insets Awake left. EasyTouch static events, guarded by
 * eventsSubscribed, test touch positions against those rectangles and forward hits to Juego
 * actions. Menu calls such as MostrarMenuPausa only set estadoMenu, and OnGUI draws the pause/lost
 * or save-me menu from it on every GUI event.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GuiObject{

	public enum GuiObjectType:int{
		GuiText = 0,
		GuiTexture
	}
	
	public enum AlignV:int{
		medio = 0,
		arriba,
		abajo,
		ninguna
		
	}
	
	public enum AlignH:int{
		izquierda = 0,
		derecho,
		centro,
		ninguna
	}
	
	public Object guiObj; //GUIText or GUITexture
	/// <summary>
	/// HitTest handles only 0 and 1; any other value makes it return false.
	/// </summary>
	public int 	  objType;   //0 = GUIText / 1 = GUITexture
	
	public delegate void EventoTouch(Vector3 posicion);
	public EventoTouch eventoTouchTap;
	public EventoTouch eventoTouchDown;
	public EventoTouch eventoTouchUp;
	
	public string funcionEventoTouchTap;
	public string funcionEventoTouchDown;
	public string funcionEventoTouchUp;
	
	/// <summary>
	/// Hold AlignH/AlignV values as ints; RedimensionarHud compares the raw numbers: horizontal 2
	/// centres the inset on the anchor, 1 places it entirely left of the anchor, 0 starts it there;
	/// vertical 2 centres on screen height, any other value scales the stored y.
	/// </summary>
	public int alineacionH;
	public int alineacionV;
	
	public bool levantoToque;
	
	/// <summary>
	/// Returns false when no object is set or it is inactive in the hierarchy, otherwise defers to
	/// the component's own HitTest.
	/// </summary>
	public bool HitTest(Vector3 pos){
		if(guiObj == null) return false;
		
		if(objType == 0) return ((GUIText) guiObj).gameObject.activeInHierarchy == true ? ((GUIText) guiObj).HitTest(pos) : false;
		if(objType == 1) return ((GUITexture) guiObj).gameObject.activeInHierarchy == true ? ((GUITexture) guiObj).HitTest(pos) : false;

		return false;
	}
	
}

public class Hud : MonoBehaviour {

	#region TOUCH EVENTS (EASY TOUCH)
	/// <summary>
	/// Start and OnEnable both subscribe; without this flag the handlers would be added twice and
	/// each tap would trigger its action twice.
	/// </summary>
	protected bool eventsSubscribed = false;
	#endregion
	
	public List<GuiObject> guiObjects = new List<GuiObject>();
	public Jugador jugador;
	public Juego juego;
	public BaseJugador baseJugador;
	public GameObject prefab;
	public GameObject botonContinuar;
	public GameObject menuPausa_Perder;
	public GameObject hudSaveMe;
	public GameObject advertenciaLogIn;

	public GUIText numMuros;
	public GUIText minutosSesion;
	public GUIText segundosSesion;
	public GUIText guiDistanciaRecorrida;
	public GUIText cantidadMuros;
	
	public GUITexture contadorSaveMe;
	public Texture2D[] imageneesSaveMe;
	
	//Skin guiTexture
	public GUITexture guifade;
	public Texture2D fondoMenuPt, fondoMenuLs;
	public Texture2D btnSaveMe;
	public GUITexture btnPausa,btnMisil,btnTiempoLento,btnTransparente,btnAcelerar;
	
	/// <summary>
	/// Screen-pixel rectangles compared against gesture.position; they are computed once in Start.
	/// </summary>
	private Rect areaBtnPausa,areaBtnMisil,areaBtnTiempoLento,areaBtnTiempoTransparente,areaBtnAcelerar;

	/// <summary>
	/// True while the accelerate button is held, so a later touch-down outside it can release
	/// acceleration.
	/// </summary>
	private bool acelerando;

	//para gui
	#region GUI
	public GUISkin skinJuego;
	public MenuOpciones menuOpciones;
	public EstadoMenu estadoMenu = EstadoMenu.MENU_NONE;
	public enum EstadoMenu {
		MENU_NONE,
		MENU_PAUSA,
		MENU_PERDIO,
		MENU_SAVEME,
	};

	public Texture2D	texturaBtnSaveme;

	private float portraitScale;
	
	public Texture2D fondoCuadroPortrait;
	public Texture2D fondoCuadroLandScape;
	#endregion
	
	public Publicidad publicidad;
	
	public void Start (){

		// Portrait uses 1.8 here, but OnGUI overwrites it with 1.5 or 1 before each menu layout.
		portraitScale = CorrecionFuente.portrait ? 1.8f : 1f;

		//touch events
		SubscribirEventosTouch();

		// Viewport position times screen size plus the inset offset, e.g. position.x 0.9 on a
		// 1280-wide screen with inset x -64 gives 1152 - 64 = 1088; width and height are the
		// inset's own.
		areaBtnPausa               = new Rect(btnPausa.transform.position.x            *Screen.width+  btnPausa.pixelInset.x,              btnPausa.transform.position.y            *Screen.height + btnPausa.pixelInset.y,              btnPausa.pixelInset.width,              btnPausa.pixelInset.height);
		areaBtnMisil               = new Rect(btnMisil.transform.position.x            *Screen.width+  btnMisil.pixelInset.x,              btnMisil.transform.position.y            *Screen.height + btnMisil.pixelInset.y,              btnMisil.pixelInset.width,              btnMisil.pixelInset.height);
		areaBtnTiempoLento         = new Rect(btnTiempoLento.transform.position.x      *Screen.width+  btnTiempoLento.pixelInset.x,        btnTiempoLento.transform.position.y      *Screen.height + btnTiempoLento.pixelInset.y,        btnTiempoLento.pixelInset.width,        btnTiempoLento.pixelInset.height);
		areaBtnTiempoTransparente  = new Rect(btnTransparente.transform.position.x     *Screen.width+  btnTransparente.pixelInset.x,       btnTransparente.transform.position.y     *Screen.height + btnTransparente.pixelInset.y,       btnTransparente.pixelInset.width,       btnTransparente.pixelInset.height);
		areaBtnAcelerar            = new Rect(btnAcelerar.transform.position.x         *Screen.width+  btnAcelerar.pixelInset.x,           btnAcelerar.transform.position.y         *Screen.height + btnAcelerar.pixelInset.y,           btnAcelerar.pixelInset.width,           btnAcelerar.pixelInset.height);
	}
	
	//ALINEA LOS HUD CORRECTAMETE
	void RedimensionarHud (){
		// Square insets scale both sides by the width ratio; others scale height by the height
		// ratio times two, e.g. 200x50 on 1920x1080 landscape gives w = 200*1920/1280 = 300 and h
		// = 50*1080/800*2 = 135.
		foreach(GuiObject guiObject in guiObjects){
			if(!guiObject.guiObj) continue; //si el objeto no existe lo pasa por alto
			// GUIText objects have no pixelInset to resize, so only textures continue.
			if(guiObject.objType == 0)continue; // los objetos de GU Texto no se pueden cambiar de tamaño
			
			GUITexture guiTexture = (GUITexture) guiObject.guiObj;
			float screenWidth = Screen.width;
			float screenHeight = Screen.height;
			
			float maxWidth = 1280.0f;
			float maxHeight = 800.0f;
			
			// Portrait swaps both the reference size and the screen sides, so the width ratio
			// becomes Screen.height/800.
			if(CorrecionFuente.portrait){
				maxWidth = 800.0f;
				maxHeight = 1280.0f;
				screenWidth =  Screen.height;
				screenHeight = Screen.width;
			}
			
			float w;
			float h;
			
			if(guiTexture.pixelInset.width == guiTexture.pixelInset.height){
				w = guiTexture.pixelInset.width * (screenWidth / maxWidth);
				h = w;
			}else{
				w = guiTexture.pixelInset.width * (screenWidth / maxWidth);
				h = guiTexture.pixelInset.height  * (screenHeight / maxHeight) * 2;
			}
			
			float x = 0;
			if(guiObject.alineacionH == 2){
				x = -w/2;
			}
			if(guiObject.alineacionH == 1){
				x = -w;
			}
			if(guiObject.alineacionH == 0){
				x = 0;
			}
			
			float y = guiTexture.pixelInset.y;
			if(guiObject.alineacionV == 2){
				// Centring uses the real Screen.height, not the swapped screenHeight.
				y = Screen.height/2 - h/2;
			}else{
				y = screenHeight * (guiTexture.pixelInset.y / maxHeight);
				if(CorrecionFuente.portrait)
				{
					y = screenWidth * (guiTexture.pixelInset.y / maxWidth);
				}
					
			}
			guiTexture.pixelInset = new Rect(x,y,w,h);
			
			// A child GUIText counter is moved rather than resized. A zero x, as for left
			// alignment, is replaced by w/2, so a 150-wide left-aligned texture puts its counter
			// at x offset 37.5.
			if(guiTexture.gameObject.transform.childCount > 0){//contadores no deben cambiar de tamaño
				x = x == 0 ? w/2 : x;
				guiTexture.gameObject.transform.GetChild(0).GetComponent<GUIText>().pixelOffset = new Vector2(x/2, y);
			}
			
		}
	}
	
	/// <summary>
	/// Awake runs before Start, so the insets are already rescaled when Start builds the button
	/// rectangles from them.
	/// </summary>
	void Awake (){

		RedimensionarHud();
	}

	#region TOUCH EVENTS (EASY TOUCH)
	/// <summary>
	/// The object is enable.
	/// </summary>
	public  void OnEnable(){
		SubscribirEventosTouch();
	}
	
	/// <summary>
	/// The object is destroy.
	/// </summary>
	public  void OnDestroy(){
		CancelarEventosTouch();
	}

	public void OnDisable(){
		CancelarEventosTouch();
	}
	
	/// <summary>
	/// Desubscribe the event of EasyTouch
	/// </summary>
	protected virtual void CancelarEventosTouch ()
	{
		if (!eventsSubscribed) return; //no event has been subscribed
		
		// Unsubscribe
		EasyTouch.On_SimpleTap -=  new EasyTouch.SimpleTapHandler(On_SimpleTap);		
		EasyTouch.On_TouchDown -= new EasyTouch.TouchDownHandler(On_TouchDown);
		EasyTouch.On_TouchUp -= new EasyTouch.TouchUpHandler(On_TouchUp);
		
		// Flag
		eventsSubscribed = false;
	}
	
	/// <summary>
	/// Subscribe to event of the EasyTouch
	/// </summary>
	protected virtual void SubscribirEventosTouch()
	{
		if (eventsSubscribed) return; // events is already subscribe
		
		// subscribe
		EasyTouch.On_SimpleTap +=  new EasyTouch.SimpleTapHandler(On_SimpleTap);
		EasyTouch.On_TouchDown += new EasyTouch.TouchDownHandler(On_TouchDown);
		EasyTouch.On_TouchUp += new EasyTouch.TouchUpHandler(On_TouchUp);
		
		// Flag
		eventsSubscribed = true;
	}
	
	/// <summary>
	/// Each rectangle is checked independently, so a tap inside overlapping rectangles triggers
	/// every matching action.
	/// </summary>
	private void On_SimpleTap(Gesture gesture){
		if(areaBtnPausa.Contains(gesture.position)){
			OnBotonPausaTochUp(gesture.position);	
		}
		
		if(areaBtnMisil.Contains(gesture.position)){
			OnCoheteTochUp(gesture.position);
		}

		if(areaBtnTiempoLento.Contains(gesture.position)){
			OnTiempoLentoTochUp(gesture.position);
		}
		
		if(areaBtnTiempoTransparente.Contains(gesture.position)){
			OnInvisibilidadTochUp(gesture.position);
		}
	}

	/// <summary>
	/// A touch-down outside the button while acceleration is on releases it, so pressing elsewhere
	/// with another finger stops accelerating.
	/// </summary>
	private void On_TouchDown(Gesture gesture){
		if(areaBtnAcelerar.Contains(gesture.position)){
			OnAcelerarDown(gesture.position);
			acelerando = true;
		}
		if(!areaBtnAcelerar.Contains (gesture.position) && acelerando){
			OnAcelerarUp(gesture.position);
			acelerando = false;
		}
	
	}
	
	/// <summary>
	/// Acceleration is released here only when the finger lifts inside the button; a lift elsewhere
	/// leaves it on until a touch-down outside.
	/// </summary>
	private void On_TouchUp(Gesture gesture){
		if(areaBtnAcelerar.Contains(gesture.position)){
			OnAcelerarUp(gesture.position);
			acelerando = false;
		}
	}
	#endregion

	private delegate void OnButtonClicked(Vector3 posicion);

	public void OnCoheteTochUp(Vector3 posicion){
		juego.UtilizarCohete();
	}
	
	public void OnTiempoLentoTochUp(Vector3 posicion){
		juego.UtilizarTiempoLento();
	}

	public void OnInvisibilidadTochUp(Vector3 posicion){
		juego.UtilizarInvisibilidad();
	}
	
	public void OnAcelerarDown(Vector3 posicion){
		juego.Acelerar(true);
	}

	public void OnAcelerarUp(Vector3 posicion){
		juego.Acelerar(false);
	}
	
	/// <summary>
	/// Pauses the game first, then sets estadoMenu so OnGUI draws the pause menu from the next GUI
	/// event.
	/// </summary>
	public void OnBotonPausaTochUp(Vector3 posicion){
		juego.PausarJuego();
		MostrarMenuPausa();
	}
	
	public void OnButtonDespausarTochUp(Vector3 posicion)
	{
		menuPausa_Perder.SetActive(false);
		juego.DespausarJuego();
	}
	
	public void OnButtonMenuTochUp(Vector3 posicion)
	{
		// Loads the first scene in the build settings.
		Application.LoadLevel(0);
	}
	
	/// <summary>
	/// Only switches the state; OnGUI draws and handles the save-me button.
	/// </summary>
	public void ActivarBtnSaveMe(bool active = true){
		estadoMenu=EstadoMenu.MENU_SAVEME;
	}
	
	public void OnButtonSaveMeTochUp(Vector3 posicion)
	{
		hudSaveMe.SetActive(false);
		juego.GastarVidaJugar();
	}
	
	
	/// <summary>
	/// Hides both overlays before restarting so neither stays on screen over the new run.
	/// </summary>
	public void OnButtonRetryTochUp(Vector3 posicion)
	{
		//detiene el juego y reinicia los valores del juego
		
		if(hudSaveMe.activeInHierarchy)
			hudSaveMe.SetActive(false);
		
		menuPausa_Perder.SetActive(false);
		juego.VolverEmpezarJuego();
	}
	
	public void OnButtonScoresTochUp(Vector3 posicion)
	{
		juego.MostrarLeaderBoard();
	}
	
	public void ActualizarCantidadMuros(int _cantidad)
	{
		numMuros.text = _cantidad.ToString();
	}
	
	public void OnMoverIzquierdaTap(Vector3 posicion)
	{
		baseJugador.MoverIzquierda();
	}
	
	public void OnMoverDerechaTap(Vector3 posicion)
	{
		baseJugador.MoverDerecha();
	}
	

	public void ActivarMenuPerdio(){
		estadoMenu = EstadoMenu.MENU_PERDIO;
	}

	public void Activar(){
		MostrarMenuPausa();
	}
	
	public void MostrarMenuPausa(){
		estadoMenu = EstadoMenu.MENU_PAUSA;
	}
	
	/// <summary>
	/// Unity calls this for every GUI event, so each GUI.Button both draws and reports a click
	/// within the same method.
	/// </summary>
	private void OnGUI(){
		GUI.skin = skinJuego;
		
		//desactiva el pausa y muestra el menu
		if(estadoMenu == EstadoMenu.MENU_PAUSA || 
		   estadoMenu == EstadoMenu.MENU_PERDIO){
			

			
			// Overwrites the value set in Start, making the menu 1.5 times wider in portrait.
			if(CorrecionFuente.portrait)
				portraitScale = 1.5f;
			else portraitScale = 1f;

			// rectMenu only supplies a height used as the vertical offset of btnPos; btnPos2 is
			// the button column, scaled again by portraitScale.
			Rect rectMenu = GUIHelpers.AlignRectBtn(portraitScale *(Screen.width / 5), GUIHelpers.Alignement.TOPCENTER);
			Rect btnPos = GUIHelpers.AlignRect(Screen.width / 3 *portraitScale, Screen.height *4/ 5, GUIHelpers.Alignement.TOPCENTER, 0, rectMenu.height);
			Rect btnPos2 = GUIHelpers.AlignRectBtn(btnPos.width / 2.5f *portraitScale, GUIHelpers.Alignement.TOPCENTER);

			
			string labelWalls = "You\n reached " + juego.NumMurosPasados().ToString() + " Walls";
			Rect labelNumeroMuros = new Rect(btnPos.xMin,0, btnPos.width, btnPos.height);
			GUI.Label(labelNumeroMuros, labelWalls, "LabelNumeroMuros");
			// Pushes the first button down four font heights so it clears the walls label drawn at
			// the top.
			btnPos2.y += CorrecionFuente.tamFuente * 4;


			// Continue is offered only while paused and not lost; its slot is still advanced
			// below, leaving a gap when it is hidden.
			if(!juego.EstaEstadoPerdio() && estadoMenu == EstadoMenu.MENU_PAUSA && GUI.Button(btnPos2, "Continue")){
				estadoMenu = EstadoMenu.MENU_NONE;
				juego.DespausarJuego();
			}
			btnPos2.y +=btnPos2.height;
			
			if(GUI.Button(btnPos2, "Retry")){
				estadoMenu = EstadoMenu.MENU_NONE;
				juego.VolverEmpezarJuego();					
			}
			btnPos2.y +=btnPos2.height;
			
			if(GUI.Button(btnPos2, "Scores"))
			{
				estadoMenu = EstadoMenu.MENU_NONE;
				juego.MostrarLeaderBoard();
			}
			btnPos2.y +=btnPos2.height;

			if(GUI.Button(btnPos2, "More")){
				publicidad.MoreGamesCB();
			}	
			btnPos2.y +=btnPos2.height;

			if(GUI.Button(btnPos2, "Menu")){
				Application.LoadLevel(0);
			}
			
		}
		
		if(estadoMenu == EstadoMenu.MENU_SAVEME){
			
			
			// The icon is a square of one thirteenth of the screen width centred on screen; the
			// button is then shifted down by the icon height to sit beneath it.
			Rect  btnPosIcon = GUIHelpers.AlignRect(Screen.width / 13, Screen.width / 13,GUIHelpers.Alignement.CENTER);
			Rect  btnPos = GUIHelpers.AlignRect(Screen.width / 4, Screen.width / 12, GUIHelpers.Alignement.CENTER);

			btnPos.y +=btnPosIcon.height;
			
			GUI.DrawTexture(btnPosIcon, btnSaveMe);
			
			btnPosIcon.y +=btnPosIcon.height;
			
			
			// Empty caption: the btnSaveMe style supplies the look. A click spends a life to keep
			// playing and closes this menu.
			if(GUI.Button(btnPos, string.Empty, skinJuego.GetStyle("btnSaveMe")))
			{
				juego.GastarVidaJugar();
				estadoMenu = EstadoMenu.MENU_NONE;
			}
			
			
		}

	}
	
}
