/*
 * Builds and tears down an endless track of level pieces under one parent object. Each step lays a
 * straight section at the end point of the last piece, fills it with props and either a city or a
 * corridor tunnel, then lays a randomly chosen turn section after it, and queues both pieces in
 * proximasSeccionesBorrar. CrearNivelInicial must run first because it creates the parent;
 * LlegoInicioSeccion extends the track and TerminoFinSeccion removes the oldest pair.
 * ultimaSeccionCreada, aleatorioFinSeccion and creoTunelSeccionRecta carry state from the
 * straight-section step to the turn-section step, and coin and power-up placement parents items to
 * queued sections.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ControlEscenario : MonoBehaviour {
	public Plataforma plataforma;
	Juego juego;
	public GameObject seccionRecta;
	TriggerTunel triggerFinSeccion;
	
	/// <summary>
	/// Parent of every section; destroying it in BorrarTodasSecciones removes the whole track and
	/// everything parented under it.
	/// </summary>
	GameObject PapaEscenario;
	/// <summary>
	/// Most recently instantiated piece. New pieces are placed at its PuntoFinal child, and null
	/// makes the next straight section start at the platform.
	/// </summary>
	[HideInInspector]
	public GameObject ultimaSeccionCreada;
	public GameObject[] prefabPisoEscenario;
	bool cambiarPosicionPiso = false;
	[HideInInspector]
	public GameObject actualPisoEscenario;
	public Escenario[] escenario;
	GameObject instanciaProp;
	GameObject instanciaPropExterno;
	[HideInInspector]
	public int nivelEscenario;
    public List<Seccion> seccionesGiroX = new List<Seccion>();
    /// <summary>
    /// Turn sections to pick from; each entry supplies the turn model, floor, tunnel and turn sign
    /// for the turn that follows a straight section. It must not be empty, since its count bounds
    /// the random index.
    /// </summary>
    public List<Seccion> seccionesGiroY = new List<Seccion>();
    /// <summary>
    /// Pieces in creation order, added two per step (straight, then turn). BorrarSeccionesViejas
    /// removes the front pair, and items use an index into it as their parent.
    /// </summary>
    [HideInInspector]
    public List<GameObject> proximasSeccionesBorrar = new List<GameObject>();
    public GameObject[] listaModelosExternos;
    /// <summary>
    /// Index into seccionesGiroY drawn once per straight section and read again by CrearPiso,
    /// CrearCiudad and CrearFinSeccion, so all of them use the same turn.
    /// </summary>
    int aleatorioFinSeccion;
    public GameObject tunelSeccionRecta;
	/// <summary>
	/// Set when the straight section got a corridor tunnel, so the following turn gets its matching
	/// curved tunnel instead of end-of-street models.
	/// </summary>
	bool creoTunelSeccionRecta = false;
	public Texture[] texturasTunelPasillo;
    public GameObject prefabTunel;
    GameObject tunel;
	/// <summary>
	/// Lateral offsets for props, one per side of the straight section.
	/// </summary>
	float[] posicionProp = { 13.3f, -13.3f };

    /// <summary>
    /// Props per section are drawn with the integer Random.Range, whose upper bound is exclusive,
    /// so each section gets 3 or 4.
    /// </summary>
    readonly short cantidadMinProps = 3;
    readonly short cantidadMaxProps = 5;

    /// <summary>
    /// Every prop created. Entries become null once their section is destroyed and are purged by
    /// BorrarItemsPropsViejos.
    /// </summary>
    List<GameObject> listaProps = new List<GameObject>();
    [HideInInspector]
	public int propsXseccionExternos = 2;
	[HideInInspector]
	public float espacioEntreObjetos = 2.5f;

    void Awake() {

    }

	// Use this for initialization
	void Start () {
		// Juego must sit on the same GameObject; it is handed to the tunnel and item triggers.
		juego = GetComponent<Juego>();
    }

	/// <summary>
	/// Resets the track to one straight section at the platform followed by its turn. Clearing
	/// ultimaSeccionCreada is what makes CrearSeccionRecta take the platform branch.
	/// </summary>
	public void CrearNivelInicial() {
		BorrarTodasSecciones();
		listaProps.Clear();
		ultimaSeccionCreada = null;
		// Created again on every reset, after the old parent was destroyed.
		PapaEscenario = new GameObject("Escenario");
		PapaEscenario.transform.position = Vector3.zero;

		CrearSeccionRecta();
		CrearFinSeccion();
    }

	/// <summary>
	/// Extends the track by one straight-plus-turn pair. With crearTunel, a tunnel is placed and
	/// the straight section is shifted forward before the turn is attached to its end point.
	/// </summary>
	public void LlegoInicioSeccion(bool crearTunel) {
		
		CrearSeccionRecta();

		if( crearTunel ) {
            CrearTunnel();

            // The tunnel is not yet parented, so it stays put while the section, with its props
            // and scenery, moves 30 units forward. The tunnel thus ends 15 units behind the
            // section origin and 2 up, and PuntoFinal moves along, so the turn follows the shifted
            // section.
            ultimaSeccionCreada.transform.Translate(Vector3.forward*30);

            tunel.transform.parent = ultimaSeccionCreada.transform;
        }

		CrearFinSeccion();
    }

    /// <summary>
    /// Places the tunnel prefab 2 units above and 15 units ahead of the newest piece, with that
    /// piece's rotation. Only the latest tunnel is kept in tunel, which DestruirTunel removes.
    /// </summary>
    public void CrearTunnel() {
        tunel = (GameObject)Instantiate(prefabTunel, ultimaSeccionCreada.transform.position + new Vector3(0, 2, 0),
                                         ultimaSeccionCreada.transform.rotation);

		tunel.transform.Translate(Vector3.forward*15);
        // The first two children carry the skybox triggers, which need the game reference.
        tunel.transform.GetChild(0).GetComponent<TriggerCambioSkybox>().juego = juego;
        tunel.transform.GetChild(1).GetComponent<TriggerCambioSkybox>().juego = juego;
    }

    public void DestruirTunel() {
        if( tunel != null ) {
            Destroy(tunel);
        }
    }

    /// <summary>
    /// Requires CrearSeccionRecta to have run first, because aleatorioFinSeccion and
    /// creoTunelSeccionRecta are set there. The same index chooses both the trigger's target and
    /// the turn model, so the two always agree.
    /// </summary>
    void CrearFinSeccion() {
        //Le enviamos al trigger la seccion que viene despues, para cargarla cuando dispare el trigger
        ultimaSeccionCreada.GetComponentInChildren<TriggerTunel>().finSeccion = seccionesGiroY[aleatorioFinSeccion];

        // Read before ultimaSeccionCreada is replaced below, because it belongs to the straight
        // section.
        Transform puntoFinal = ultimaSeccionCreada.transform.FindChild("PuntoFinal");

        //Creamos la seccion en el punto final de la seccion recta
        ultimaSeccionCreada = (GameObject)Instantiate(seccionesGiroY[aleatorioFinSeccion].modelo,
                                                       puntoFinal.position, puntoFinal.transform.rotation);

        proximasSeccionesBorrar.Add(ultimaSeccionCreada);

        // A corridor straight section gets a curved tunnel; a city section gets a row of closing
        // models at the street end.
        if( creoTunelSeccionRecta ) {
			CrearTunnelSeccionCurva(seccionesGiroY[aleatorioFinSeccion]);
        } else {
            CrearModelosFinalCalle( puntoFinal, seccionesGiroY[aleatorioFinSeccion] );
        }

        ultimaSeccionCreada.transform.parent = PapaEscenario.transform;
    }

    void AsignarTriggerFinSeccion(GameObject seccion) {
    }
	
	//Crea el piso, el piso no se instancia con la seccion de escenario, porque la seccion de escenario tiene collider y al darle play 
	//el juego da errores
	GameObject CrearPiso() {
        // Uses the floor of the turn chosen for this section.
        GameObject prefabPiso = seccionesGiroY[aleatorioFinSeccion].piso;
		cambiarPosicionPiso = !cambiarPosicionPiso;

	    actualPisoEscenario = (GameObject)Instantiate(
	                            prefabPiso, ultimaSeccionCreada.transform.position,
		                       ultimaSeccionCreada.transform.rotation);

        // Parented to the section so it is destroyed with it. The method returns the prefab, while
        // the instance is kept in actualPisoEscenario.
        actualPisoEscenario.transform.parent = ultimaSeccionCreada.transform;

		return prefabPiso;
    }

    /// <summary>
    /// Places a straight section at the platform when none exists, otherwise at the PuntoFinal of
    /// the last piece. It then draws the turn that will follow and decorates the section.
    /// </summary>
    void CrearSeccionRecta() {
        if( !ultimaSeccionCreada ) {
            // Lowered half a unit below the platform position.
            ultimaSeccionCreada = (GameObject)Instantiate(seccionRecta, plataforma.transform.position + new Vector3(0, -0.5f, 0),             									 plataforma.transform.rotation);

            AsignarTriggerFinSeccion(ultimaSeccionCreada);
        
            proximasSeccionesBorrar.Add(ultimaSeccionCreada);

        } else {
            Transform puntoFinal = ultimaSeccionCreada.transform.FindChild("PuntoFinal");
            ultimaSeccionCreada = (GameObject)Instantiate(seccionRecta, puntoFinal.position, puntoFinal.transform.rotation);

            AsignarTriggerFinSeccion(ultimaSeccionCreada);

            proximasSeccionesBorrar.Add(ultimaSeccionCreada);
        }

        ultimaSeccionCreada.transform.parent = PapaEscenario.transform;

        // Drawn here and used later by CrearFinSeccion, so the turn is fixed before the scenery is
        // built.
        aleatorioFinSeccion = UnityEngine.Random.Range(0, seccionesGiroY.Count);

        CrearProps();

		//Creara la ciudad solo cuando no creo el pasillo antes.
		if( UnityEngine.Random.value > 0.6f ) {
            // Random.value is above 0.6 about 40% of the time, giving a city with a floor;
            // otherwise the section becomes a corridor.
            creoTunelSeccionRecta = false;
            CrearCiudad(aleatorioFinSeccion);
            CrearPiso();
        } else {
            creoTunelSeccionRecta = true;
            CrearTunnelSeccionRecta();
        }        
    }

    /// <summary>
    /// Adds the straight corridor and gives its tunelRecta1 child a random texture from
    /// texturasTunelPasillo, which must not be empty.
    /// </summary>
    void CrearTunnelSeccionRecta() {
        GameObject tunelPasillo = (GameObject)Instantiate(tunelSeccionRecta,
                                                                 ultimaSeccionCreada.transform.position,
                                                                 ultimaSeccionCreada.transform.rotation);

        tunelPasillo.transform.parent = ultimaSeccionCreada.transform;


		GameObject tunelRecta = tunelPasillo.transform.FindChild("tunelRecta1").gameObject;
		tunelRecta.renderer.material.mainTexture = texturasTunelPasillo[UnityEngine.Random.Range(0,texturasTunelPasillo.Length)];
    }

    /// <summary>
    /// The curved tunnel comes from the chosen turn's own tunnel prefab and is parented to the turn
    /// section.
    /// </summary>
    void CrearTunnelSeccionCurva(Seccion seccion) {
        GameObject tunelCurva= (GameObject)Instantiate(seccion.tunel,
                                                                ultimaSeccionCreada.transform.position,
		                                                        ultimaSeccionCreada.transform.rotation);

        tunelCurva.transform.parent = ultimaSeccionCreada.transform;
    }

    /// <summary>
    /// Destroys the two oldest pieces, the straight and turn of the first pair. It needs at least
    /// two queued entries, or RemoveRange throws; adding two and removing two per step keeps the
    /// pairs aligned.
    /// </summary>
    void BorrarSeccionesViejas() {
        GameObject padreSeccionConActor = proximasSeccionesBorrar[0];
        GameObject padreSeccionSiguiente = proximasSeccionesBorrar[1];

        Destroy(padreSeccionConActor);
        Destroy(padreSeccionSiguiente);
        proximasSeccionesBorrar.RemoveRange(0,2);
    }

    /// <summary>
    /// Clearing the queue matters because its entries are children of the parent being destroyed.
    /// </summary>
    void BorrarTodasSecciones() {
        proximasSeccionesBorrar.Clear();
        Destroy(PapaEscenario);
    }

    /// <summary>
    /// Props on the destroyed pieces go with them as children; the list cleanup runs afterwards.
    /// </summary>
    public void TerminoFinSeccion() {
        BorrarSeccionesViejas();

		StartCoroutine( BorrarItemsPropsViejos() );
    }

    void CrearProps() {
        // espacio grows by 36 per prop, so props sit 36, 72, 108 and 144 units along the section.
        int cantidad = UnityEngine.Random.Range( cantidadMinProps, cantidadMaxProps );
        float espacio = 0;

        for( int i = 0; i < cantidad; i++ ) {
            int posProp = UnityEngine.Random.Range( 0, posicionProp.Length );
            int aleatorioProp = UnityEngine.Random.Range(0, escenario[nivelEscenario].prefabProp.Length);
            int espacioProp = 36;
            float tiempoAnimacion = UnityEngine.Random.Range(0f, 5f);


            instanciaProp = (GameObject)Instantiate( escenario[nivelEscenario].prefabProp[aleatorioProp],
                                                     ultimaSeccionCreada.transform.position,
                                                     ultimaSeccionCreada.transform.rotation );

            // Shifts the prop to one side (±13.3), raises it by the section height plus 0.6, and
            // moves it forward by the running distance.
            instanciaProp.transform.Translate(posicionProp[posProp],
												ultimaSeccionCreada.transform.position.y + 0.6f,
                                                espacioProp + (espacio) );

            // A random start time keeps animated props out of step.
            if( instanciaProp.animation != null ) {
                foreach( AnimationState animationState in instanciaProp.animation) {
                    animationState.time = tiempoAnimacion;
                }
            }

            espacio += espacioProp;

            // Props on the +13.3 side are turned around to face the other way.
            if( posProp == 0) {
                instanciaProp.transform.Rotate(0, -180, 0);
            }

            listaProps.Add(instanciaProp);

            instanciaProp.transform.parent = ultimaSeccionCreada.transform;
        }
    }

    /// <summary>
    /// Builds three closing models at the street end. The first is pushed forward by twice the
    /// section's bounds width and left by one width; each later one starts at the previous model
    /// and moves right by that model's larger horizontal extent. Each is turned 180 degrees and
    /// named finCalle.
    /// </summary>
    void CrearModelosFinalCalle(Transform posSeccionGiro, Seccion seccion) {
        GameObject kabe = null;
        GameObject nuevaKabe = null;

        for(int i = 0; i < 3; i++) {
            int aleatorioKabe = UnityEngine.Random.Range(0, listaModelosExternos.Length);

            if( i == 0) {
                nuevaKabe = (GameObject)Instantiate(listaModelosExternos[aleatorioKabe],
                                             ultimaSeccionCreada.transform.position,
		                                     ultimaSeccionCreada.transform.rotation);

                nuevaKabe.transform.Translate(Vector3.forward*ultimaSeccionCreada.renderer.bounds.size.x*2);
                nuevaKabe.transform.Translate(-Vector3.right * ultimaSeccionCreada.renderer.bounds.size.x);

            } else {

                Vector3 tamKabe = kabe.renderer.bounds.size;
                // For example, bounds of 12 by 8 give an offset of 12.
                float distOffset = (tamKabe.x > tamKabe.z) ? tamKabe.x : tamKabe.z;

                nuevaKabe = (GameObject)Instantiate(listaModelosExternos[aleatorioKabe],
                                                    kabe.transform.position,
                                                    ultimaSeccionCreada.transform.rotation);

                nuevaKabe.transform.Translate(Vector3.right*distOffset);
            }

            nuevaKabe.name = "finCalle";
            nuevaKabe.transform.Rotate(0, 180, 0);
            kabe = nuevaKabe;

            nuevaKabe.transform.parent = ultimaSeccionCreada.transform;
        }
    }

    /// <summary>
    /// Lines two rows of models 40 units to each side and 30 ahead. Each row holds 6 models, and a
    /// positive turn signo raises cantidadDer to 10, otherwise cantidadIzq.
    /// </summary>
    void CrearCiudad(int tipoSeccionGiro) {
        Vector3 posCalleDer = ultimaSeccionCreada.transform.position +
                              ultimaSeccionCreada.transform.TransformDirection(Vector3.right) * 40 +
                              ultimaSeccionCreada.transform.TransformDirection(Vector3.forward) * 30;

        Vector3 posCalleIzq = ultimaSeccionCreada.transform.position +
                              ultimaSeccionCreada.transform.TransformDirection(Vector3.right) * -40 +
                              ultimaSeccionCreada.transform.TransformDirection(Vector3.forward) * 30;
        float distOffset =0;
        int cantidadDer = 6;
        int cantidadIzq = 6;

        if( seccionesGiroY[tipoSeccionGiro].signo > 0) {
            cantidadDer = 10;
        } else {
            cantidadIzq = 10;
        }

        // After a 90 degree turn, models are laid end to end along their own right axis; with
        // depths 8 and 10, the second starts at 8 and the third at 18.
        for(int i = 0; i < cantidadIzq; i++) {
            int aleatorioKabe = UnityEngine.Random.Range(0, listaModelosExternos.Length);

            GameObject nuevaKabe = (GameObject)Instantiate(listaModelosExternos[aleatorioKabe],
                                                          posCalleDer,
                                                          ultimaSeccionCreada.transform.rotation);

            nuevaKabe.transform.Rotate(0, -90, 0);
            nuevaKabe.transform.Translate(Vector3.right*distOffset);
            distOffset += nuevaKabe.renderer.bounds.size.z;

            // The integer Random.Range gives a jitter of -5 to 4 units.
            nuevaKabe.transform.Translate(Vector3.forward * UnityEngine.Random.Range(-5, 5) );


            nuevaKabe.transform.parent = ultimaSeccionCreada.transform;
        }

        distOffset = 0;
        for( int i = 0; i < cantidadDer; i++ ){
            int aleatorioKabe = UnityEngine.Random.Range(0, listaModelosExternos.Length);

            GameObject nuevaKabe = (GameObject)Instantiate(listaModelosExternos[aleatorioKabe],
                                                          posCalleIzq,
                                                          ultimaSeccionCreada.transform.rotation);

            nuevaKabe.transform.Rotate(0, 90, 0);
            nuevaKabe.transform.Translate(-Vector3.right * distOffset);
            distOffset += nuevaKabe.renderer.bounds.size.z;

            nuevaKabe.transform.Translate(Vector3.forward * UnityEngine.Random.Range(-5, 5));

            nuevaKabe.transform.parent = ultimaSeccionCreada.transform;
        }
    }

    /// <summary>
    /// Waits briefly because Destroy completes at the end of the frame; after that, destroyed props
    /// compare equal to null and are removed.
    /// </summary>
    IEnumerator BorrarItemsPropsViejos() {
        yield return new WaitForSeconds(0.01f);
        listaProps.RemoveAll(delegate(GameObject prop){ return prop == null; });
    }

    /// <summary>
    /// Three lanes at x offsets 3, 0 and -3.
    /// </summary>
    readonly float[] posicionItem = { 3, 0, -3 };

    public float probabilidadPowerUp = 0.10f;
    public float probabilidadMoneda = 0.40f;
    /// <summary>
    /// padreItem indexes proximasSeccionesBorrar, so items are destroyed together with that
    /// section. The coin count is 1 to 5, drawn once.
    /// </summary>
    public void CrearMonedasEnJuego(GameObject muroActivo, int padreItem = 0) {
        GameObject nuevoPickUp;

        float espacio = 0;
        float espacioEntreMonedas = 3;

        // One lane is drawn for the whole run of coins.
        int posicionCrearItemX = UnityEngine.Random.Range(0, posicionItem.Length);

        if( UnityEngine.Random.value < probabilidadMoneda ) {				

            int cantidadMonedas = UnityEngine.Random.Range( 1, 6 );
            for( int i = 0; i < cantidadMonedas; i++ ) {

                nuevoPickUp = (GameObject)Instantiate( juego.adminItems.dictItems[Item.TipoItem.moneda].prefabItem,
                                                       muroActivo.transform.position,
                                                       muroActivo.transform.rotation );

                // Coins step 3 units apart starting 3 ahead of the wall, so five coins sit at 3,
                // 6, 9, 12 and 15.
                nuevoPickUp.transform.Translate( posicionItem[posicionCrearItemX], 0.5f, espacioEntreMonedas + espacio );

                nuevoPickUp.transform.parent = proximasSeccionesBorrar[padreItem].transform;

                nuevoPickUp.GetComponent<TriggerItem>().juego = juego;

                if( nuevoPickUp.animation != null ) {
                    foreach( AnimationState animationState in nuevoPickUp.animation ) {
                        animationState.time = UnityEngine.Random.Range( 0f, 5f );
                    }
                }

                espacio += espacioEntreMonedas;
            }
        }
    }

    /// <summary>
    /// With probability probabilidadPowerUp, places one power-up in a random lane 2 units ahead of
    /// the wall, parented to the queued section at padreItem.
    /// </summary>
    public void CrearPowerUps(GameObject muroActivo, int padreItem = 0) {
        GameObject nuevoPickUp;
        int espacio = 2; //entre el item y el muro

        if( UnityEngine.Random.value < probabilidadPowerUp) {
            // The integer range excludes its upper bound, so the type is one of 1 to
            // itemsDesbloqueados-1 cast to Item.TipoItem; value 0 is never chosen.
            int powerUpDesbloqueado = UnityEngine.Random.Range(1, juego.itemsDesbloqueados);

            int posicionCrearItemX = UnityEngine.Random.Range(0, posicionItem.Length);

            nuevoPickUp = (GameObject)Instantiate( juego.adminItems.dictItems[(Item.TipoItem)powerUpDesbloqueado].prefabItem,
                                                   muroActivo.transform.position,
                                                   muroActivo.transform.rotation);


            nuevoPickUp.transform.Translate(posicionItem[posicionCrearItemX], 0.5f, espacio);

            nuevoPickUp.transform.parent = proximasSeccionesBorrar[padreItem].transform;

            nuevoPickUp.GetComponent<TriggerItem>().juego = juego;
        }
    }
}
