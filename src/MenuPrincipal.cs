/*
 * Drives the main menu. In Awake it optionally activates Google Play Games, and in Start it
 * schedules a fullscreen ad. It switches between the main and options panels and starts the
 * asynchronous load of the "Juego" scene. Each frame it updates the loading bar and handles the
 * Escape key. Every panel array is indexed by MenuOpciones.tipoPanel, so all of these arrays must
 * hold an entry for each panel variant.
 */
using UnityEngine;
using System.Collections;

public class MenuPrincipal : MonoBehaviour
{
    private AsyncOperation async;
    private bool doneLoadingScene; // if the loading progress is done or not...

    public Texture2D texturaInstrucciones;

    private Rect posCargando;
    public Texture2D texturaCargando;
    public GameObject menuOpciones;
    public GUITexture fondoMenu;
    private float altoFondo;
    private float anchoFondo;
    public Texture2D texturaFondo;
    public GUIText textoProgreso; //Texto progreso de carga del juego

    private float portraitScale;

    public Texture2D tituloNokabe;

    public VentanaAlerta ventanaEmergente;

    public MenuOpciones menuOpcionesScript;
    public Texture2D fondoPersonaje;

    public Publicidad publicidad;


    public GameObject[] panelMenuPrincipal;
    public GameObject[] panelMenuOpciones;

    private float tiempoCarga = 0;
    public UIStretch[] barraLoading;
    public GameObject[] panelLoading;
   
    public float espacioBotonesVertical = 10;
    public float espacioBotonesHorizontal = 10;
    public bool mostrarFondo = true;

    private bool activado = true;
    private string msjSalir = "Exit";
    private string msjCerrarJuego = "Close the game ?";
    private string labelCancelar = "Cancel";

    void Awake()
    {           
        // Google Play Games is activated only when the MenuOpciones component on menuOpciones has
        // usarGooglePlay set; the menuOpciones object must therefore carry that component.
        if (menuOpciones.GetComponent<MenuOpciones>().usarGooglePlay)
        {
            GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
            GooglePlayGames.PlayGamesPlatform.Activate();
        }
        Shader.WarmupAllShaders();

        print("SystemInfo.deviceName  :: " + SystemInfo.deviceName);
    }

    public void Activar()
    {
        activado = true;
    }

    /// <summary>
    /// Waits 50 seconds and then shows the ad only if the player is still in scene 0. If the player
    /// has moved to another scene, nothing is shown.
    /// </summary>
    IEnumerator MostrarPublicidad()
    {
        yield return new WaitForSeconds(50);
        if (Application.loadedLevel == 0)
        {
            publicidad.CrearFullscreen();
        }
    }

    public void Start()
    {
        StartCoroutine(MostrarPublicidad());
    }
    /// <summary>
    /// Hides the main panel for the current variant, starts the scene load, and shows the matching
    /// loading panel that Update then fills.
    /// </summary>
    public void ClicPlay()
    {      
        RenderSettings.skybox = null;
        panelMenuPrincipal[(int)MenuOpciones.tipoPanel].SetActive(false);
        this.gameObject.SetActive(true);
        StartCoroutine(CargarEscena());
        PlayerPrefs.GetString("UsuarioRaldedorNokabe", menuOpciones.GetComponent<PanelLogin>().actualUsuarioGenmendia);
       
        panelLoading[(int)MenuOpciones.tipoPanel].SetActive(true);
    }   

    /// <summary>
    /// Hands the main panel to the options script as the panel to return to, and only then hides
    /// it.
    /// </summary>
    public void ClicOpciones()
    {      
        panelMenuOpciones[(int)MenuOpciones.tipoPanel].SetActive(true);
        menuOpcionesScript.ActivarMenuOpciones();
        menuOpcionesScript.ConfigurarPanelPapaAnterior(panelMenuPrincipal[(int)MenuOpciones.tipoPanel]);
        panelMenuPrincipal[(int)MenuOpciones.tipoPanel].SetActive(false);
    }

    IEnumerator CargarEscena()
    {
        async = Application.LoadLevelAsync("Juego");
        yield return async;
    }

    /// <summary>
    /// Acts as the callback that ventanaEmergente invokes by the name "VentanaEmergente". Only the
    /// message "ok" quits the application, and any other message leaves the game running.
    /// </summary>
    public void VentanaEmergente(string mensaje)
    {
        switch (mensaje)
        {
            case "ok":
                Application.Quit();
                break;
            default:
                break;
        }
    }



    void Update()
    {
        // Escape opens the quit dialog only on scene 0. The title, message and cancel label are
        // passed through the options dictionary's translator, and the dialog replies to this
        // object.
        if (Application.loadedLevel == 0)
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                string titulo = menuOpciones.GetComponent<MenuOpciones>().diccionario.Traductor(msjSalir);
                string mensaje = menuOpciones.GetComponent<MenuOpciones>().diccionario.Traductor(msjCerrarJuego);
                string btnCancelar = menuOpciones.GetComponent<MenuOpciones>().diccionario.Traductor(labelCancelar);
                ventanaEmergente.Init(titulo, mensaje, true, this.gameObject, "VentanaEmergente", btnCancelar);
            }
        }

        // Runs only after CargarEscena has set async, and stops once loading has finished.
        if (async != null && !doneLoadingScene)
        {
            tiempoCarga += Time.deltaTime;          
            // Maps load progress linearly onto a bar width of 0 to 0.94. For example, a progress
            // of 0.5 gives a width of 0.47.
            barraLoading[(int)MenuOpciones.tipoPanel].relativeSize.x = Mathf.Lerp(0f, 0.94f, async.progress);          
            if (async.isDone)
            {
                doneLoadingScene = true;
                Debug.Log("SCENE DONE LOADING!");
            }          
        }
        activado = false;
    }   
}
