/*
 * Runs one endless-runner session as a state machine. Update calls whatever method _update points
 * at, and the state methods and public handlers switch that delegate between starting, playing,
 * paused, save-me and lost. EstadoIniciandoJuego resets counters, levels and scenery, then hands
 * over to EstadoJugando, which moves the platform forward each frame. CrearMuro spawns walls when
 * a section begins or a wall is passed, and PasoMuro advances the level or speed, counts walls and
 * reports achievements. A hit costs a life and opens either the save-me countdown or the loss
 * path, which saves the score and requests an ad.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Linq;




public class Juego : MonoBehaviour
{






	#region VariablesInstanciables

	public Publicidad publicidad;
	public MenuOpciones menuOpciones;
	public ReferenciasJugador referenciasJugador;
	public Plataforma plataforma;
	public ManejadorTutorial manejadorTutorial;
	public AdministradorItems adminItems;
	public GameObject prefabJugador,prefabBrazoMuro,prefabBordeMuro,prefabExplosion2;
	public GameObject prefabCompuertadeNivel,prefabRagdoll,prefabMuro;
	public GameObject plataformaObjeto;
	private ControlEscenario controlEscenario;
	private Muro instanciaMuro;

	public GameObject jugadorActual;
	public Transform baseJugador;

	public Shader shaderTransparenciaMuro;
	public Texture texturaInvisibilidadMuro;
	private GameObject instanciaBrazoMuro,instanciaBordeMuro;

	/// <summary>
	/// EstadoIniciandoJuego reads tutorial flags for indices 0 to 7, so the list needs at least
	/// eight levels. PasoMuro moves to the next index when a fixed level's wall count is reached,
	/// so that next level must exist.
	/// </summary>
	public List<Nivel> niveles = new List<Nivel>();
	/// <summary>
	/// Floor for the lives item at each round start: a stored count below it is raised to it.
	/// </summary>
	private int vidasIniciales=2;
	#endregion

	#region Miembros

	/// <summary>
	/// Current state. Update calls it once per frame, and the EstaEstado* methods compare against
	/// it to report the state.
	/// </summary>
	private Actualizar _update;

	public Material materialNormalPersonaje;
	public Material materialNormalJetPack,materialInvisibilidadPersonaje,materialDisolver;

	public Material[] materialesSkybox;

	/// <summary>
	/// Walls passed this round. The score is this count times valorMuroPunto, and achievements fire
	/// when it equals a threshold in dictLogros.
	/// </summary>
	private int  cantidadMuros;
	private int seccionesRecorridas;

	/// <summary>
	/// Set by LlegoInicioSeccion. CrearMuro does nothing while it is null.
	/// </summary>
	[HideInInspector]
	public Transform triggerFinSeccion; 

	private GameObject muroActivo;
	public int  numNivelActual;
	private GameObject ragdoll;

	private float tiempoFade=1;


	short cantidadTiempoLento, cantidadInvisibilidad,cantidadCohetes,cantidadCoins;
	Shader shaderNormal;
	[HideInInspector]
	public int itemsDesbloqueados;
	private GameObject instanciaCompuertaNivel;
	private int indiceSkybox;
	static readonly int  indiceSkyboxInicial=0;

	private enum Fade
	{
		In, Out
	}

	[HideInInspector]
	public static bool ubicandoCompuerta;
	private float segundosSesion;
	// What a random level has sped up in this run; the level's own speed is left as set.
	private float aumentoVelocidad;

	/// <summary>
	/// Save-me animation rate in sprites per second: at 2, each sprite shows for half a second.
	/// </summary>
	private float framesPerSecond = 2.0f;
	Color colorTexturaReinicio;
	/// <summary>
	/// Fractional sprite position of the save-me animation; the integer part is the sprite shown.
	/// </summary>
	float indiceSaveMe;
	/// <summary>
	/// Tracks whether the jetpack effect is on, so ActivarJetPack runs only when the feet check
	/// changes its result.
	/// </summary>
	private bool jetPackActivo;
	private bool efectoRuidoVolar;
	private float distanciaRecorrida=0;
	/// <summary>
	/// Rest position that the jetpack jitter snaps back to.
	/// </summary>
	private Vector3 ultimaPosicion,posInicialRuidoVolar=Vector3.zero;

	#endregion

	#region sonidos

	public AudioClip sonidoInvisibilidad,soniodoCohete,sonidoExplosion,sonidoTap,sonidoObtenerMoneda,sonidoObtenerPowerUp,sonidoPerder,sonidoTiempoLento,sonidoAcelerar,sonidoPasoMuro,sonidoReiniciar,sonidoGameOver,sonidoDeslizar,sonidoJetPack;

	#endregion
	public GameObject fondoMuro;

	public PanelPuntajes _panelPuntajes;
	public VentanaAlerta ventanaEmergente;

	/// <summary>
	/// Losses since the last fullscreen ad, compared against maxIntentosParaPublicidad.
	/// </summary>
	private int numIntentosParaPublicidad, maxIntentosParaPublicidad=1;

	public PanelLogros _panelLogros;
	/// <summary>
	/// Achievement ids, mapped in Start to the wall counts at which AchievementMuros reports them.
	/// </summary>
	private const string ACH_25_WALLS   = "ACHIEVEMENT_25_WALLS_ID";
	private const string ACH_50_WALLS   = "ACHIEVEMENT_50_WALLS_ID";
	private const string ACH_75_WALLS   = "ACHIEVEMENT_75_WALLS_ID";
	private const string ACH_100_WALLS  = "ACHIEVEMENT_100_WALLS_ID";
	private const string ACH_125_WALLS  = "ACHIEVEMENT_125_WALLS_ID";

	public Dictionary<string,int> dictLogros=new Dictionary<string, int>();


	public MenuJuego menuJuego;

	public GameObject[] prefabObstaculos;


	/// <summary>
	/// Static, so other components can read it; true only during the 2.8 seconds of an invisibility
	/// use.
	/// </summary>
	public static bool utilizandoInvisibilidad;
	public Animator animator ;

	public GameObject modeloEfectoAparecer;
	/// <summary>
	/// Set by Saltar and cleared 1.5 seconds later by the Invoke chain.
	/// </summary>
	public bool saltando;

	static void Print(object texto)
	{
	}

	public void OnConnected(){
	}

	/// <summary>
	/// Registers the achievement thresholds, caches components and the player's normal materials,
	/// and sets the starting state so the first Update begins a round.
	/// </summary>
	void Start ()
	{

		if(Application.platform==RuntimePlatform.Android||Application.platform==RuntimePlatform.IPhonePlayer)
		{

		}
		if(CorrecionFuente.portrait)
		{

			// In portrait the camera follows from a distance of 4.5.
			Camera.main.gameObject.GetComponent<SmoothFollow>().distance=4.5f;
		}

		dictLogros.Add(ACH_25_WALLS,25);
		dictLogros.Add(ACH_50_WALLS,50);
		dictLogros.Add(ACH_75_WALLS,75);
		dictLogros.Add(ACH_100_WALLS,100);
		dictLogros.Add(ACH_125_WALLS,125);

		_panelPuntajes=menuOpciones.GetComponent<PanelPuntajes>();
		ultimaPosicion=plataforma.transform.position;

	
		// UtilizarInvisibilidad compares the renderer's material to this reference to tell whether
		// invisibility is already on.
		materialNormalPersonaje = referenciasJugador.rendererJugador.material;

		materialNormalJetPack = referenciasJugador.jetPackModelo.renderer.material;
		controlEscenario = GetComponent<ControlEscenario> ();
		_update=EstadoIniciandoJuego;
	}

	/// <summary>
	/// Delegate equality matches both target and method, so this is true only while EstadoJugando
	/// is the current state.
	/// </summary>
	public bool EstaEstadoJugando(){
		if(_update==EstadoJugando)
			return true;
		return false;
	}
	public bool EstaEstadoPausado(){
		if(_update==EstadoPausaJuego)
			return true;
		return false;
	}
	public bool EstaEstadoPerdio(){
		if(_update==EstadoPerdio)
			return true;
		return false;
	}



	public delegate void Actualizar();

	#region logInDesdeJuego

	#endregion


	/// <summary>
	/// The state runs first. Escape then opens the exit dialog and, if a round is being played,
	/// pauses it while the dialog is open.
	/// </summary>
	void Update ()
	{

		_update ();


		if(Input.GetKeyUp(KeyCode.Escape))
		{
			// Each text is looked up through the options menu dictionary, using the English
			// defaults declared below as keys.
			string salir=menuOpciones.GetComponent<MenuOpciones>().diccionario.Traductor(msjSalir),
			mensaje= menuOpciones.GetComponent<MenuOpciones>().diccionario.Traductor(msjCerrarJuego),
			labelCancel= menuOpciones.GetComponent<MenuOpciones>().diccionario.Traductor(labelCancelar);
			// The window gets this object and the handler name VentanaEmergente, which receives
			// the chosen answer.
			ventanaEmergente.Init(salir,mensaje,true,gameObject, "VentanaEmergente",labelCancel);

			if(_update==EstadoJugando)
			{

				PausarJuego ();
			}
		}
	}
	private string msjSalir="Exit",msjCerrarJuego="Close the game ?",labelCancelar="Cancel";
	public int valorMuroPunto=10;
	/// <summary>
	/// Handles the exit dialog's answer. Any answer resumes a paused round first; only "ok" quits
	/// the application.
	/// </summary>
	public void VentanaEmergente(string mensaje)
	{
		if(_update==EstadoPausaJuego)
		{
			DespausarJuego();
		}

		if(mensaje=="ok")
		{
			print("salir del juego ");
			Application.Quit();
		}
	}

	/// <summary>
	/// Waits three seconds, then shows the appear model and starts its dissolve-in effect.
	/// </summary>
	IEnumerator EfectoAparecerPersonaje()
	{
		yield return new WaitForSeconds(3f);
		modeloEfectoAparecer.SetActive(true);
		modeloEfectoAparecer.GetComponent<DisolverMuro>().AparecerConEfecto();
	}

	/// <summary>
	/// Runs as a state for a single frame, because it ends by switching to EstadoJugando; every
	/// reset for a new round happens here.
	/// </summary>
	void EstadoIniciandoJuego ()
	{
		indiceSkybox=indiceSkyboxInicial;
		RenderSettings.skybox=materialesSkybox[indiceSkybox];

		seccionesRecorridas=0;
		controlEscenario.propsXseccionExternos=2;
		controlEscenario.espacioEntreObjetos=1f;
		controlEscenario.nivelEscenario=0;

		if(jugadorActual==null)
		{
			CrearJugador ();


		}
		// Stops any earlier polling loop before starting a new one. The loop restarts itself by
		// name, so a restart would otherwise leave two loops running.
		StopCoroutine ("VerificarFuncionamientoJetPack");
		StartCoroutine ("VerificarFuncionamientoJetPack",0.5f);

		StartCoroutine(CargarValoresServidor());


		numNivelActual = 0;

		plataforma.transform.position = Vector3.zero;
		plataforma.VelocidadInicial();


		cantidadMuros = 0;
		aumentoVelocidad = 0;

		adminItems.CargarCantidadItems ();
		// Example: with 0 stored lives, the count becomes 2 and the lives icon and label for the
		// current panel type are shown again.
		if (adminItems.itemVidas.cantidad < vidasIniciales)
		{
			adminItems.itemVidas.textura[(int)MenuOpciones.tipoPanel].gameObject.SetActive(true);
			adminItems.itemVidas.cantidad = vidasIniciales;
			adminItems.itemVidas.texto[(int)MenuOpciones.tipoPanel].text = vidasIniciales.ToString ();
		}

		foreach (Nivel n in niveles)
		{
			n.muroActivo=0;
		}



		// The flags are stored as 0/1 ints under keys "tutorialRealizado0" to
		// "tutorialRealizado7".
		for(int i=0; i<8; i++)
		{
			niveles[i].tutorialRealizado=PlayerPrefs.GetInt("tutorialRealizado"+i,0)==0?false:true;
		}



		// Applies level 0's unlocked items and speed.
		EvolucionarJuego (niveles[numNivelActual].itemsDesbloqueado,niveles[numNivelActual].velocidad);
		segundosSesion=0;
		distanciaRecorrida=0;
		// Taken after the platform moves to the origin, so the move back is not counted as
		// distance.
		ultimaPosicion=plataforma.transform.position;

		controlEscenario.CrearNivelInicial();

		referenciasJugador.rendererJugador.enabled = true;
		if (!referenciasJugador.objetoColision.activeInHierarchy)
		{
			referenciasJugador.objetoColision.SetActive (true);
		}

		_update=EstadoJugando;
	}
	/// <summary>
	/// Restart from the lost screen: clears the wall, tutorials and ragdoll, then lets the starting
	/// state rebuild the round on the next frame.
	/// </summary>
	public void VolverEmpezarJuego()
	{

		Destroy (muroActivo);


		audio.PlayOneShot (sonidoReiniciar);
		ReiniciarFade ();
		manejadorTutorial.DestuirTutoriales();

		Destroy(ragdoll);
		_update=EstadoIniciandoJuego;
	}

	void EstadoJugando ()
	{
		plataforma.DesplazarPlataformaAdelante();

	}


	// Called from the player's OnAnimatorIK, the only place where the animator takes a look target.
	public void MoverCabeza()
	{

		Vector2 touchPosition=new Vector2();
		// On a phone with no touch the method returns early and no look target is set.
		if(Input.touchCount==0)
		{
			if(Application.platform==RuntimePlatform.Android||Application.platform==RuntimePlatform.IPhonePlayer)
			{

				return;
			}
		}

		// && binds tighter than ||, but the early return above means this branch is reached only
		// when a touch exists on either phone platform; every other platform uses the mouse.
		if (Input.touchCount > 0 && Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			touchPosition = Input.GetTouch(0).position;
		}
		else
		{
			touchPosition = Input.mousePosition;
		}


		// The depth is the camera's distance to the platform, so the touched point lands at
		// roughly the platform's depth.
		Vector3 touchWorldPoint = Camera.main.ScreenToWorldPoint(new Vector3(touchPosition.x, touchPosition.y, (plataforma.transform.position - Camera.main.transform.position).magnitude));

		// The head turns only toward points higher than one unit below the trunk, with weight 0.4.
		if(touchWorldPoint.y>referenciasJugador.tronco.transform.position.y-1)
		{
			referenciasJugador.animator.SetLookAtPosition (touchWorldPoint);
			referenciasJugador.animator.SetLookAtWeight (.4f);
		}else
		{
		}

	}
	/// <summary>
	/// Polls every tiempo seconds in every state, but acts only while playing with a live player.
	/// If both feet are more than 0.4 units above the base, the jetpack turns on; otherwise it
	/// turns off. The loop restarts by string name so that StopCoroutine with that name can end it.
	/// </summary>
	IEnumerator VerificarFuncionamientoJetPack(float tiempo)
	{

		yield return new WaitForSeconds(tiempo);
		if(_update==EstadoJugando&&jugadorActual!=null)
		{
			if(Mathf.Abs(referenciasJugador.pieDerecho.position.y-baseJugador.transform.position.y)>0.4f
			   &&Mathf.Abs(referenciasJugador.pieIzquierdo.position.y-baseJugador.transform.position.y)>0.4f)
			{
				if(!jetPackActivo)
				{
					ActivarJetPack(true);
				}
			}
			else if(jetPackActivo)
			{
				ActivarJetPack(false);
			}
		}

		StartCoroutine ("VerificarFuncionamientoJetPack",tiempo);
	}
	void EstadoPausaJuego ()
	{
	}
	void EstadoPerdio ()
	{
	}

	/// <summary>
	/// Advances the save-me animation and wraps it with the modulo. Example: at 2 frames per second
	/// with 10 sprites, sprite 9 is reached after 4.5 seconds, the button is hidden and the game is
	/// lost.
	/// </summary>
	void EstadoSalvame()
	{
		indiceSaveMe = indiceSaveMe+Time.deltaTime * framesPerSecond;
		indiceSaveMe = indiceSaveMe % menuJuego.spritesSaveMeTam;

		menuJuego.AnimarSaveMe((int)indiceSaveMe);

		if((int)indiceSaveMe==menuJuego.spritesSaveMeTam-1)
		{

			menuJuego.ActivarBtnSaveMe (false);
			PerdioJuego ();
		}
	}

	void EstadoGirando ()
	{
	}

	#region acciones de juego

	/// <summary>
	/// Spawns only when the player's base is more than 41 units from the end-of-section trigger.
	/// Non-random levels keep indice at 0 and always get a wall; random levels get a wall about 70%
	/// of the time and a random obstacle otherwise.
	/// </summary>
	public void CrearMuro(int _desplazamientoMuro=23,int padreItem=0)
	{
		if(triggerFinSeccion)
		{
			if((baseJugador.position-triggerFinSeccion.position).magnitude>41)
			{
				float indice = 0;
				if (niveles [numNivelActual].tipoMuroCentro == Nivel.TipoMuro.aleatorios)
				{
					indice=UnityEngine.Random.value;
				}



				if (indice < 0.7)
				{
					// The wall starts 0.22 above the platform, is turned to the platform's
					// rotation and is then moved _desplazamientoMuro units along its own forward
					// axis.
					muroActivo = (GameObject)Instantiate (prefabMuro, plataforma.transform.position + new Vector3 (0, 0.22f, 0), Quaternion.identity);
					instanciaMuro = muroActivo.GetComponent<Muro> ();
					instanciaMuro.Inicializar (this,referenciasJugador.jugador.transform);

					muroActivo.transform.rotation = plataforma.transform.rotation;
					muroActivo.transform.Translate (Vector3.forward * _desplazamientoMuro);

					instanciaBrazoMuro = (GameObject)Instantiate (prefabBrazoMuro, muroActivo.transform.position, muroActivo.transform.rotation);
					instanciaBordeMuro = (GameObject)Instantiate (prefabBordeMuro, muroActivo.transform.position, muroActivo.transform.rotation);

					// After half a second, the arm and border are parented to the section at the
					// front of proximasSeccionesBorrar.
					StartCoroutine (EmparentarBrazos_Borde (0.5f));

					controlEscenario.CrearPowerUps (muroActivo,padreItem);
					controlEscenario.CrearMonedasEnJuego (muroActivo,padreItem);

					if (niveles [numNivelActual].tutorial != ManejadorTutorial.TipoTutorial.Nulo && !niveles [numNivelActual].tutorialRealizado)
					{
						// The tutorial type picks an entry of indiceMuros[1]: right arm 0, left
						// arm 1, right leg 2, left leg 3.
						int[] indiceTuto = instanciaMuro.indiceMuros [1];
						int indiceMuro = 0;

						if (niveles [numNivelActual].tutorial == ManejadorTutorial.TipoTutorial.MoverBrazoIzq)
						{
							indiceMuro = 1;
						}
						if (niveles [numNivelActual].tutorial == ManejadorTutorial.TipoTutorial.MoverBrazoDer)
						{
							indiceMuro = 0;
						}
						if (niveles [numNivelActual].tutorial == ManejadorTutorial.TipoTutorial.MoverPiernaIzq)
						{
							indiceMuro = 3;
						}
						if (niveles [numNivelActual].tutorial == ManejadorTutorial.TipoTutorial.MoverPiernaDer)
						{
							indiceMuro = 2;
						}
						manejadorTutorial.LanzarTutorial (niveles [numNivelActual].tutorial, indiceTuto [indiceMuro], 3,false,0.5f);
					}
				} else
				{
					int indiceObstaculo=UnityEngine.Random.Range(0,prefabObstaculos.Length);

					GameObject obstaculo = (GameObject)Instantiate (prefabObstaculos[indiceObstaculo], plataforma.transform.position +new Vector3(0,1,0), plataforma.transform.rotation);
					obstaculo.transform.Translate (Vector3.forward * _desplazamientoMuro);
				}
			}

		}
	}

	/// <summary>
	/// Timing: speeds up at 0.2 s, returns to normal speed at 0.5 s unless the menu's accelerate
	/// control is held, and clears saltando one second after that.
	/// </summary>
	public void Saltar()
	{
		saltando=true;
		Invoke("AcerarLuegoSaltar",.2f);
		Invoke("DesAcelrarLuegoSaltar",.5f);
	}
	public void AcerarLuegoSaltar()
	{
		Acelerar(true);
	}
	public void DesAcelrarLuegoSaltar()
	{
		if(!menuJuego.acelerando)
		{
			Acelerar(false);
		}
		Invoke("delayTerminaSaltar",1f);
	}
	private void delayTerminaSaltar()
	{
		saltando=false;
	}
	/// <summary>
	/// Parents to the section at the front of the list at the time the wait ends.
	/// </summary>
	IEnumerator EmparentarBrazos_Borde(float tiempo)
	{
		yield return new WaitForSeconds(tiempo);
		instanciaBrazoMuro.transform.parent=controlEscenario.proximasSeccionesBorrar[0].transform;
		instanciaBordeMuro.transform.parent=controlEscenario.proximasSeccionesBorrar[0].transform;
	}

	/// <summary>
	/// Random levels add 0.1 speed per wall while base plus increase stays under 7, so a base of 5
	/// climbs about twenty walls before stopping. Fixed levels move to the next level when their
	/// wall counter equals numeroMuros. The next wall is created after the counters update.
	/// </summary>
	public void PasoMuro(bool destruir,int _desplazamientoMuro=23)
	{
		
		manejadorTutorial.DestuirTutoriales();
		niveles [numNivelActual].muroActivo++;

		if (niveles [numNivelActual].tipoMuroCentro == Nivel.TipoMuro.aleatorios)
		{

			if (niveles [numNivelActual].velocidad + aumentoVelocidad< 7)
			{
				aumentoVelocidad += 0.1f;
			}
			EvolucionarJuego (niveles [numNivelActual].itemsDesbloqueado, niveles [numNivelActual].velocidad + aumentoVelocidad);
		}else if (niveles [numNivelActual].muroActivo == niveles [numNivelActual].numeroMuros)
		{

			numNivelActual ++;

			EvolucionarJuego (niveles [numNivelActual].itemsDesbloqueado, niveles [numNivelActual].velocidad);
		}

		cantidadMuros++;

		CrearMuro(_desplazamientoMuro,0);

		AchievementMuros ();

	}

	/// <summary>
	/// Checks each achievement that is not completed against the wall count for an exact match.
	/// Every listed id must be a key in dictLogros, or the indexer throws. A match reports 100%
	/// progress, shows a popup, pauses and awards 10 coins.
	/// </summary>
	void AchievementMuros()
	{
		if(Social.localUser.authenticated)
		if(_panelLogros.listaLogros.Length>0)
		{

			foreach(IAchievement ac in _panelLogros.listaLogros)
			{

				if(!ac.completed && dictLogros[ac.id]==cantidadMuros)
				{

					Social.ReportProgress(ac.id,100,(bool success)=>{
						
					});
					ventanaEmergente.Init("!! Achievement !!", "You unlock \n an Achievement \n  \n  You earn 10 coins ! ", false, gameObject, "ClickConfirmacionAchievement","Cancel");
					PausarJuego ();
					adminItems.AumentarCantItem(Item.TipoItem.moneda,10);
					adminItems.GuardarValorItems();
				}

			}

		}

	}

	/// <summary>
	/// Handler named in the achievement popup; resumes play.
	/// </summary>
	public void ClickConfirmacionAchievement()
	{
		DespausarJuego ();
	}

	/// <summary>
	/// Cycles through the skyboxes, wrapping from the last one back to index 0.
	/// </summary>
	public void CambiarSkybox()
	{
		indiceSkybox++;
		if(indiceSkybox==materialesSkybox.Length)
		{
			indiceSkybox=0;
		}


		RenderSettings.skybox=materialesSkybox[indiceSkybox];
	}

	/// <summary>
	/// Stops the platform, replaces the player with a ragdoll, spends one life and saves. Example:
	/// with 2 lives, 1 remains and the save-me countdown starts; with 1 life, 0 remain and the game
	/// is lost.
	/// </summary>
	public void TocoPersonaje()
	{
		plataforma.acelerando=false;
		plataforma.PararPlataforma ();
		manejadorTutorial.DestuirTutoriales();
		CrearRagdoll();
		adminItems.DisminuirCantItem(Item.TipoItem.vida);
		adminItems.GuardarValorItems ();
		if (adminItems.itemVidas.cantidad > 0)
		{
			_update=EstadoSalvame;
			audio.PlayOneShot (sonidoPerder);
			menuJuego.ActivarBtnSaveMe(true);
			indiceSaveMe=0;
		}else 
		{

			PerdioJuego ();
		}

	}


	/// <summary>
	/// Spawns the player under baseJugador at local zero and re-caches its references, since the
	/// previous instance was destroyed by CrearRagdoll.
	/// </summary>
	void CrearJugador()
	{
		jugadorActual = (GameObject)Instantiate (prefabJugador, Vector3.zero, Quaternion.identity);
		jugadorActual.transform.parent = baseJugador.transform;

		jugadorActual.transform.localPosition = Vector3.zero;
		jugadorActual.transform.localRotation = Quaternion.Euler (0, 0, 0);
		referenciasJugador = jugadorActual.GetComponent<ReferenciasJugador> ();
		manejadorTutorial.jugador=referenciasJugador.jugador;
		materialNormalPersonaje = referenciasJugador.rendererJugador.material;
	}

	/// <summary>
	/// Continue after save-me: clears the wall and ragdoll, spawns a new player and resumes play,
	/// then waits two seconds before the next wall.
	/// </summary>
	public void GastarVidaJugar()
	{
		if (muroActivo)
		{
			Destroy (muroActivo.gameObject);
		}

		// Resets the wall-contact flag, which is shared across instances, so the new player does
		// not start in a collision.
		TriggerMuro.colisionandoPersonaje = false;

		plataforma.VelocidadNormal();

		Destroy (ragdoll);

		CrearJugador ();
		_update=EstadoJugando;
		Invoke("DarTiempoParaContinuarJuego",2);
	}
	public void DarTiempoParaContinuarJuego()
	{
		CrearMuro (23);
	}
	/// <summary>
	/// Resumes play and re-enables the collision object and trunk that PausarJuego turned off.
	/// </summary>
	public void DespausarJuego()
	{
		_update = EstadoJugando;
		manejadorTutorial.PausarTutorial(false);
		plataforma.VelocidadNormal ();

		if (jugadorActual != null && !referenciasJugador.objetoColision.activeInHierarchy)
		{
			referenciasJugador.objetoColision.SetActive (true);
			referenciasJugador.tronco.SetActive (true);
		}
	}

	/// <summary>
	/// Switches to the lost state first, so the state checks in the coroutines stop acting, then
	/// saves the score, tears down the tunnel, shows the menu and requests an ad.
	/// </summary>
	public void PerdioJuego()
	{
		_update = EstadoPerdio;
		audio.PlayOneShot (sonidoGameOver);
		GuardarPuntaje();
		seccionesRecorridas = 0;
		controlEscenario.DestruirTunel();
		menuJuego.ActivarMenuPerdio();
		LanzarPublicidad();


	}


	void LanzarPublicidad()
	{

		// With maxIntentosParaPublicidad at 1, a fullscreen ad is requested on every loss.
		numIntentosParaPublicidad++;
		if(numIntentosParaPublicidad>=maxIntentosParaPublicidad)
		{

			publicidad.CrearFullscreen();
			numIntentosParaPublicidad=0;
		}
	}





	/// <summary>
	/// Every third section passes true to controlEscenario; for example, counts 1 and 2 pass false,
	/// and 3 passes true and resets the count. It then spawns a wall at 20 units.
	/// </summary>
	public void LlegoInicioSeccion(Transform posTriggerFinal)
	{
		triggerFinSeccion = posTriggerFinal;

		seccionesRecorridas ++;
		numSeccionParaCambioSkyBox++;
		if(numSeccionParaCambioSkyBox>=3)
		{
			bool cambioSkybox=true;
			controlEscenario.LlegoInicioSeccion(cambioSkybox);
			numSeccionParaCambioSkyBox=0;
		}else
		{
			bool cambioSkybox=false;
			controlEscenario.LlegoInicioSeccion(cambioSkybox);
		}



		CrearMuro (20,2);
	}

	float numSeccionParaCambioSkyBox=0;

	/// <summary>
	/// Starts the platform's turn with the next section's angle and radius.
	/// </summary>
	public void LlegoFinSeccion(Seccion seccionSiguiente, Transform triggerFinal)
	{

		plataforma.EmpezarGirarPlataforma(seccionSiguiente.angulo,seccionSiguiente.radio, triggerFinal);
	}

	void CrearTunnel()
	{



	}


	public void TerminoGirarPlataforma()
	{

	}

	public void TerminoSubirBajarPlataforma()
	{

	}

	/// <summary>
	/// Destroying the player makes jugadorActual compare equal to null, so jetpack polling skips
	/// until CrearJugador runs.
	/// </summary>
	void CrearRagdoll()
	{
		ragdoll = Ragdoll.InstanciarRagdoll (prefabRagdoll, referenciasJugador.robotJugador, new Vector3 (0, 400, -100));
		ragdoll.transform.parent = plataforma.transform;
		Destroy (jugadorActual);
	}

	#endregion

	#region Publicidad

	bool ConectadoGooglePlus()
	{
	return false;

	}

	#endregion

	public int NumMurosPasados()
	{
		return cantidadMuros;
	}

	/// <summary>
	/// Sets defaults first, then posts a form and expects three ':'-separated fields, such as
	/// "10:0.4:0.1". Each field is parsed on its own, and a field that fails to parse keeps its
	/// default. Floats use the invariant culture, so "0.4" parses on any device locale. An error or
	/// a different field count keeps all defaults.
	/// </summary>
	IEnumerator CargarValoresServidor()
	{

		valorMuroPunto=10;
		controlEscenario.probabilidadMoneda=.4f;
		controlEscenario.probabilidadPowerUp=.1f;
		valorMuroPunto = 10;

		yield return null;
		WWWForm form = new WWWForm();

		form.AddField("llave", "YOUR_API_KEY");
		WWW consultaSQL=new WWW("http://api.example/juego/valoresJuego.php",form);
		yield return consultaSQL;
		if(consultaSQL.error!=null)
		{
			print(consultaSQL.error);
		}else
		{
			string[] datos=consultaSQL.text.Split(':');
			int  nuevoValorMuroPunto =  10;
			float nuevoProbabilidadMonedas =  0.4f;
			float nuevoProbabilidadPowerUps =  0.1f;
			if(datos.Length==3)
			{
				if(int.TryParse(datos[0],out nuevoValorMuroPunto))
				{
					valorMuroPunto=nuevoValorMuroPunto;
				}
				if(float.TryParse(datos[1],System.Globalization.NumberStyles.Float,System.Globalization.CultureInfo.InvariantCulture,out nuevoProbabilidadMonedas))
				{
					controlEscenario.probabilidadMoneda=nuevoProbabilidadMonedas;
				}
				if(float.TryParse(datos[2],System.Globalization.NumberStyles.Float,System.Globalization.CultureInfo.InvariantCulture,out nuevoProbabilidadPowerUps))
				{
					controlEscenario.probabilidadPowerUp=nuevoProbabilidadPowerUps;
				}
				 
			}

		}
	}
	void CargoEstadosJuego()
	{
	}
	/// <summary>
	/// Adds walls times valorMuroPunto to the stored total; for example, 12 walls at 10 points add
	/// 120. When signed in, it reports the returned total to the points leaderboard and the wall
	/// count to the walls leaderboard.
	/// </summary>
	void GuardarPuntaje()
	{

		int puntajeTotal=adminItems.AumentarPuntaje (cantidadMuros * valorMuroPunto);
		if (Social.localUser.authenticated)
		{
			
			Social.ReportScore(puntajeTotal,PanelPuntajes.leadearboardPuntos,(bool success)=>{
				print("se guardo el puntaje  en google "+success);

			});
			Social.ReportScore (cantidadMuros, PanelPuntajes.leadearboardMuros,(bool success)=>{
				print("se guardo el puntaje en google "+success);
			});
		}
		// The lookup default equals the key name, so a score is sent only when a user name has
		// been stored.
		string userRaldedor=PlayerPrefs.GetString("UsuarioRaldedorNokabe","UsuarioRaldedorNokabe");
		if(userRaldedor!=string.Empty&&userRaldedor!="UsuarioRaldedorNokabe")
		{
			Debug.Log ("Guardando puntaje en raldedor");
			StartCoroutine(_panelPuntajes.GuardarPuntaje(PlayerPrefs.GetString("UsuarioRaldedorNokabe"),puntajeTotal));
		}else
		{
		}

	}

	public void MostrarLeaderBoard()
	{
		menuJuego.ClicScores();
	}

	/// <summary>
	/// Builds the result by drawing a random remaining element each time. The input list is empty
	/// when the method returns.
	/// </summary>
	public List<E> ShuffleList<E>(List<E> inputList)
	{
		List<E> randomList = new List<E> ();

		System.Random r = new System.Random ();
		int randomIndex = 0;
		while (inputList.Count > 0)
		{
			randomIndex = r.Next (0, inputList.Count); 
			randomList.Add (inputList[randomIndex]); 
			inputList.RemoveAt (randomIndex); 
		}

		return randomList; 
	}

	#region controles	

	/// <summary>
	/// Requires play, at least one item, and no slow motion already running. Normal speed returns
	/// after 4.5 seconds.
	/// </summary>
	public void UtilizarTiempoLento()
	{
		if(_update==EstadoJugando && adminItems.itemTiempoLento.cantidad>0 && !plataforma.UsandoVelocidadLenta())
		{
			plataforma.VelocidadLenta();
			audio.PlayOneShot (sonidoTiempoLento);
			adminItems.DisminuirCantItem (Item.TipoItem.tiempoLento );
			StartCoroutine(DesactivarTiempoLento());
		}
	}
	IEnumerator DesactivarTiempoLento()
	{
		yield return new WaitForSeconds(4.5f);
		plataforma.VelocidadNormal ();
	}

	/// <summary>
	/// The material comparison blocks a second use while invisibility is on. It lasts 2.8 seconds
	/// and then restores both the body and jetpack materials.
	/// </summary>
	public void UtilizarInvisibilidad()
	{
		if(_update==EstadoJugando && referenciasJugador.rendererJugador.material==materialNormalPersonaje && adminItems.itemInvisibilidad.cantidad>0)
		{
			audio.PlayOneShot (sonidoInvisibilidad);
			referenciasJugador.rendererJugador.material = materialInvisibilidadPersonaje;
			referenciasJugador.jetPackModelo.renderer.material = materialInvisibilidadPersonaje;
			utilizandoInvisibilidad = true;
			adminItems.DisminuirCantItem(Item.TipoItem.invisibilidad);
			StartCoroutine(DesactivarInvisibilidad());
		}

	}


	IEnumerator DesactivarInvisibilidad()
	{
		yield return new WaitForSeconds(2.8f);
		utilizandoInvisibilidad = false;
		referenciasJugador.rendererJugador.material = materialNormalPersonaje;
		referenciasJugador.jetPackModelo.renderer.material = materialNormalJetPack;
	}

	#region disparos

	/// <summary>
	/// Fires a missile only while playing with at least one rocket, then spends one.
	/// </summary>
	public void UtilizarCohete()
	{
		if(_update==EstadoJugando && adminItems.itemCohetes.cantidad>0 )
		{
			referenciasJugador.jugador.LanzarMisil();

			audio.PlayOneShot (soniodoCohete);
			adminItems.DisminuirCantItem(Item.TipoItem.cohete);
		}
	}



	#endregion

	#endregion

	/// <summary>
	/// Adds one of the item, saves it, and animates the pickup toward the HUD icon for the current
	/// panel type.
	/// </summary>
	public void CogerItem(Item.TipoItem tipo,GameObject _item)
	{
		if(tipo==Item.TipoItem.moneda)
		{
			audio.PlayOneShot(sonidoObtenerMoneda);
		}else
		{
			audio.PlayOneShot(sonidoObtenerPowerUp);
		}
		adminItems.AumentarCantItem(tipo);

		adminItems.GuardarValorItem(tipo);
		_item.GetComponent<TriggerItem>().AnimarItem(adminItems.dictItems[tipo].textura[(int)MenuOpciones.tipoPanel]);



	}



	


	#region Evolucionar Juego
	/// <summary>
	/// Stores how many items are unlocked and sets the platform speed.
	/// </summary>
	public void EvolucionarJuego(int _itemDesbloqueado,float velocidadPlataforma)
	{

		itemsDesbloqueados = _itemDesbloqueado;


		plataforma.CambiarVelocidad(velocidadPlataforma);


	}
	#endregion



	/// <summary>
	/// Adds the frame time to the session's seconds.
	/// </summary>
	void ContarTiempoJugado()
	{
		segundosSesion+=Time.deltaTime;
	}

	/// <summary>
	/// Adds how far the platform moved since the last call, then stores the new position as the
	/// reference.
	/// </summary>
	void ContarDistanciaRecorrida()
	{
		distanciaRecorrida+=Vector3.Distance(plataforma.transform.position,ultimaPosicion);
		ultimaPosicion=plataforma.transform.position;
	}


	/// <summary>
	/// Only pauses from the playing state. It disables the collision object and trunk so no hit
	/// registers while paused, and saves the items.
	/// </summary>
	public void PausarJuego ()
	{
		if (EstaEstadoJugando ())
		{

			referenciasJugador.objetoColision.SetActive (false);
			referenciasJugador.tronco.SetActive (false);

			_update = EstadoPausaJuego;
			manejadorTutorial.PausarTutorial(true);

			adminItems.GuardarValorItems ();
		}

	}


	/// <summary>
	/// Looks for the renderer on the wall's root, switches it to the transparent shader and
	/// texture, then fades it.
	/// </summary>
	public void PonerTransparenteMuro(GameObject muro)
	{
		Renderer rendererMuro =muro.transform.root.GetComponent<Renderer> ();
		if (rendererMuro) 
		{
			rendererMuro.material.shader=shaderTransparenciaMuro;
			rendererMuro.material.mainTexture= texturaInvisibilidadMuro;
			StartCoroutine(FadeTransparenciaMuro(rendererMuro,tiempoFade));
		}

	}

	/// <summary>
	/// i advances by deltaTime divided by tiempo, so with tiempoFade at 1, _echoAlpha goes from 1
	/// to 0 in about a second. The fade stops early if the renderer is destroyed.
	/// </summary>
	IEnumerator FadeTransparenciaMuro(Renderer rendererMuro,float tiempo)
	{

		float start = 1.0f;
		float end = 0.0f;
		float i = 0.0f;
		float step = 1.0f / tiempo;
		while( i < 1.0f  ) {

			if(rendererMuro!=null)
			{
			i += step * Time.deltaTime;       
				rendererMuro.material.SetFloat("_echoAlpha",Mathf.Lerp(start, end, i) * Mathf.Abs( 1.0f ));
				yield return new WaitForSeconds( 0 );
			}else
			{
				break;
			}
		}

	}
	void ReiniciarFade()
	{
	}



	/// <summary>
	/// true speeds the platform up; false returns it to normal speed.
	/// </summary>
	public void Acelerar(bool acelerar)
	{
		if (acelerar)
		{


			plataforma.Acelerar ();
		} else
		{


			plataforma.VelocidadNormal();
		}

	}

	/// <summary>
	/// Turning the effect on records the player's local position as the rest point and starts the
	/// jitter loop; turning it off lets the loop reset and end.
	/// </summary>
	void ActivarJetPack(bool activar)
	{
		jetPackActivo=activar;
		referenciasJugador.jetPackEfecto.SetActive(jetPackActivo);
		if(activar)
		{
			posInicialRuidoVolar=jugadorActual.transform.localPosition;
			efectoRuidoVolar=true;
			StartCoroutine(EfectoRuidoVolar(0));
		}else
		{

			efectoRuidoVolar=false;
		}
	}
	/// <summary>
	/// Every 0.1 s while playing: about 40% of the time it snaps back to the rest point, otherwise
	/// it nudges up to 0.01 units in x and y. The loop ends once the flag is off, after snapping
	/// back, or when the state is no longer playing.
	/// </summary>
	IEnumerator EfectoRuidoVolar(float time)
	{
		yield return new WaitForSeconds(time);
		if(_update==EstadoJugando)
		{
			if(efectoRuidoVolar)
			{
				if(UnityEngine.Random.value>0.6)
				{
					referenciasJugador.robotMovimientoJetPack.localPosition=posInicialRuidoVolar;
				}else
				{
					referenciasJugador.robotMovimientoJetPack.Translate(UnityEngine.Random.Range(-1f,1f)/100f,UnityEngine.Random.Range(-1f,1f)/100f,0);
				}
				StartCoroutine(EfectoRuidoVolar(0.1f));
			}else
			{
				referenciasJugador.robotMovimientoJetPack.localPosition=posInicialRuidoVolar;
			}


		}
	}
}
