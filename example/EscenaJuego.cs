/*
 * Builds the whole "Juego" scene in code through the Fabrica helpers and wires each component's
 * fields by hand. Construir works in a fixed order. First come the camera, the shared Opciones
 * objects, the Juego object with its scenery controller, and the platform and player base. Then it
 * makes an instance of the player prefab and hands the prefabs, levels and items to Juego. Last
 * come the track, tutorial, in-game menu and HUD, each of which takes references made earlier. The
 * two static tables define the player's animator states and the transitions between them.
 */
using System.Collections.Generic;
using UnityEngine;
using static Fabrica;

/// <summary>
/// La escena "Juego" (indice 1), armada como la dejaria su inspector: la plataforma con la base y
/// el jugador, el juego y su escenario, el hud, el menu del juego, los tutoriales, las opciones y
/// los prefabs en blanco que el codigo instancia, con los hijos, tags, colliders y tamaños que busca.
/// </summary>
public static class EscenaJuego
{
	/// <summary>
	/// These ten names, each with the "Base." prefix, fill both the controller's states and
	/// AnimatorJugador.listaEstados, so the two lists always agree.
	/// </summary>
	static readonly string[] estados = { "Base.frente", "Base.abajo", "Base.subir", "Base.salto", "Base.caer", "Base.giradoDerecha",
		"Base.giradoIzquierda", "Base.dobladoDerecha", "Base.dobladoIzquierda", "Base.disparo" };

	// Las transiciones del animator del jugador: estado inicio, estado fin y valor del parametro.
	static readonly object[,] transiciones = {
		{ "frente", "abajo", 1 }, { "dobladoDerecha", "abajo", 2 }, { "dobladoIzquierda", "abajo", 3 },
		{ "abajo", "subir", 4 }, { "subir", "frente", 4 },
		{ "frente", "dobladoDerecha", 5 }, { "dobladoDerecha", "frente", 6 },
		{ "frente", "dobladoIzquierda", 7 }, { "dobladoIzquierda", "frente", 8 },
		{ "frente", "salto", 9 }, { "salto", "frente", 10 },
		{ "frente", "disparo", 11 }, { "abajo", "disparo", 12 }, { "dobladoDerecha", "disparo", 13 }, { "dobladoIzquierda", "disparo", 14 },
		{ "disparo", "frente", 15 }, { "disparo", "abajo", 16 }, { "disparo", "dobladoDerecha", 17 }, { "disparo", "dobladoIzquierda", 18 }
	};

	// Los triggers y el cuerpo de colision no se tocan con el dedo: van en la capa Ignore Raycast.
	const int CapaIgnorarRayos = 2;

	public static void Construir()
	{
		// The start position (0, 3, -6) is the same offset as the distance 6 and height 3 given to
		// SmoothFollow; its target is set once the platform exists.
		GameObject camara = Objeto("Main Camera", null, "MainCamera");
		camara.AddComponent<Camera>();
		camara.transform.position = new Vector3(0, 3, -6);
		SmoothFollow seguir = camara.AddComponent<SmoothFollow>();
		seguir.offsetRotacion = 0;
		seguir.distance = 6;
		seguir.height = 3;

		// Opciones is built first because its publicidad, admin, menuOpciones, ventana, interfaz
		// and traducibles are handed to Juego, the items, the menu and the HUD below.
		Opciones o = Opciones.Construir();
		GameObject objetoJuego = Objeto("Juego");
		objetoJuego.AddComponent<AudioSource>();
		Juego juego = objetoJuego.AddComponent<Juego>();
		ControlEscenario escenario = objetoJuego.AddComponent<ControlEscenario>();
		o.publicidad.juego = juego;

		GameObject objetoPlataforma = Objeto("Plataforma", null, "Plataforma");
		// The platform is a 3 by 1 by 3 box, and the camera follows it rather than the player.
		// Respawn sits 3 units behind it as a 12 by 4 by 0.5 box, as wide and high as a wall.
		Caja(objetoPlataforma, new Vector3(3, 1, 3));
		objetoPlataforma.layer = CapaIgnorarRayos;
		Plataforma plataforma = objetoPlataforma.AddComponent<Plataforma>();
		plataforma.juego = juego;
		plataforma.escenario = escenario;
		seguir.target = objetoPlataforma.transform;
		GameObject respawn = Objeto("Respawn", objetoPlataforma, new Vector3(0, 0, -3));
		respawn.tag = "Respawn";
		respawn.layer = CapaIgnorarRayos;
		Caja(respawn, new Vector3(12, 4, 0.5f));

		// The base box is 0.5 high and centred at y -0.25, so it spans y -0.5 to 0 and its top is
		// level with the base's origin.
		GameObject objetoBase = Objeto("BaseJugador", objetoPlataforma, Vector3.zero);
		// La base queda bajo los pies, para que el dedo toque las piernas por encima de ella.
		Caja(objetoBase, new Vector3(1.5f, 0.5f, 1.5f)).center = new Vector3(0, -0.25f, 0);
		BaseJugador baseJugador = objetoBase.AddComponent<BaseJugador>();
		baseJugador.baseJugador = objetoBase;
		baseJugador.juego = juego;
		baseJugador.plataforma = plataforma;
		baseJugador.puntoInicial = Objeto("PuntoInicial", objetoPlataforma).transform;
		baseJugador.animationBase = objetoBase.AddComponent<Animation>();
		// Lanes are 3 units apart. The four clips move the base between x 0 and x -3 or 3.
		float carril = 3;
		AgregarClip(baseJugador.animationBase, "MoverCentroIzq", Vector3.zero, new Vector3(-carril, 0, 0));
		AgregarClip(baseJugador.animationBase, "MoverCentroDer", Vector3.zero, new Vector3(carril, 0, 0));
		AgregarClip(baseJugador.animationBase, "MoverIzqCentro", new Vector3(-carril, 0, 0), Vector3.zero);
		AgregarClip(baseJugador.animationBase, "MoverDerCentro", new Vector3(carril, 0, 0), Vector3.zero);

		GameObject prefabJugador = PrefabJugador(camara.GetComponent<Camera>());
		// The player is an instance parented to the base, so lane moves carry it along. References
		// and the animator are read from this instance, while the prefab itself is kept in
		// juego.prefabJugador.
		GameObject jugador = (GameObject)Object.Instantiate(prefabJugador, Vector3.zero, Quaternion.identity);
		jugador.transform.parent = objetoBase.transform;
		ReferenciasJugador referencias = jugador.GetComponent<ReferenciasJugador>();

		juego.publicidad = o.publicidad;
		juego.menuOpciones = o.menuOpciones;
		juego.referenciasJugador = referencias;
		juego.jugadorActual = jugador;
		juego.plataforma = plataforma;
		juego.plataformaObjeto = objetoPlataforma;
		juego.baseJugador = objetoBase.transform;
		juego.adminItems = o.admin;
		juego.animator = referencias.animator;
		juego.prefabJugador = prefabJugador;
		juego.prefabBrazoMuro = PrefabModelo("BrazoMuro", new Vector3(1, 6, 1));
		juego.prefabBordeMuro = PrefabModelo("BordeMuro", new Vector3(14, 1, 1));
		juego.prefabExplosion2 = PrefabModelo("Explosion2", Vector3.one);
		juego.prefabCompuertadeNivel = PrefabModelo("CompuertaNivel", new Vector3(12, 6, 1));
		juego.prefabRagdoll = PrefabRagdoll();
		juego.prefabMuro = PrefabMuro();
		juego.prefabObstaculos = new GameObject[] { PrefabVentilador(), PrefabSierra() };
		juego.shaderTransparenciaMuro = new Shader("Transparente");
		juego.texturaInvisibilidadMuro = Textura("invisibilidadMuro");
		juego.materialNormalPersonaje = Material("Robot");
		juego.materialNormalJetPack = Material("JetPack");
		juego.materialInvisibilidadPersonaje = Material("Invisible");
		juego.materialDisolver = Material("Disolver");
		// Skybox materials go in the order day, afternoon, night.
		juego.materialesSkybox = new Material[] { Material("Cielo Dia"), Material("Cielo Tarde"), Material("Cielo Noche") };
		juego.sonidoInvisibilidad = Sonido("invisibilidad");
		juego.soniodoCohete = Sonido("cohete");
		juego.sonidoExplosion = Sonido("explosion");
		juego.sonidoTap = Sonido("tap");
		juego.sonidoObtenerMoneda = Sonido("moneda");
		juego.sonidoObtenerPowerUp = Sonido("powerUp");
		juego.sonidoPerder = Sonido("perder");
		juego.sonidoTiempoLento = Sonido("tiempoLento");
		juego.sonidoAcelerar = Sonido("acelerar");
		juego.sonidoPasoMuro = Sonido("pasoMuro");
		juego.sonidoReiniciar = Sonido("reiniciar");
		juego.sonidoGameOver = Sonido("gameOver");
		juego.sonidoDeslizar = Sonido("deslizar");
		juego.sonidoJetPack = Sonido("jetPack");
		juego.fondoMuro = PrefabModelo("FondoMuro", new Vector3(12, 6, 0.1f));
		// GetComponent returns null here if Opciones did not add these panels to its object.
		juego._panelPuntajes = o.objeto.GetComponent<PanelPuntajes>();
		juego._panelLogros = o.objeto.GetComponent<PanelLogros>();
		juego.ventanaEmergente = o.ventana;
		juego.niveles = Niveles();
		GameObject efecto = Objeto("ModeloEfectoAparecer", jugador);
		Modelo(efecto, new Vector3(1, 2, 1));
		efecto.AddComponent<DisolverMuro>();
		// The appear effect is a child of the player instance, uses DisolverMuro, and starts
		// inactive.
		efecto.SetActive(false);
		juego.modeloEfectoAparecer = efecto;

		// Los items que se recogen en la pista.
		string[] tags = { "Moneda", "TiempoLento", "Invisibilidad", "Cohete", "Vida" };
		// Tags and items are matched by index, so both arrays must keep the same length and order.
		// Each pickup gets its tag, a flat 0.6 model, a unit box, a 90-degree spin about y and its
		// item type, and the prefab is stored back on its Item.
		Item[] items = { o.admin.itemMoneda, o.admin.itemTiempoLento, o.admin.itemInvisibilidad, o.admin.itemCohetes, o.admin.itemVidas };
		for(int i = 0; i < items.Length; i++)
		{
			GameObject item = Prefab("Item" + tags[i], tags[i]);
			Modelo(item, new Vector3(0.6f, 0.6f, 0.1f));
			Caja(item, Vector3.one);
			item.AddComponent<MC_AutoRotate>().rotation = new Vector3(0, 90, 0);
			item.AddComponent<TriggerItem>().tipo = items[i].tipoItem;
			items[i].prefabItem = item;
		}

		// These come last because they need the Juego, the instance's Jugador and the base built
		// above.
		ConstruirEscenario(escenario, plataforma);
		ManejadorTutorial manejador = ConstruirTutorial(juego, referencias.jugador, baseJugador);
		juego.manejadorTutorial = manejador;
		MenuJuego menuJuego = ConstruirMenuJuego(o, juego);
		juego.menuJuego = menuJuego;
		ConstruirHud(o, juego, referencias.jugador, baseJugador);
	}

	static void AgregarClip(Animation animacion, string nombre, Vector3 desde, Vector3 hasta)
	{
		// The event fires at 0.3 seconds, the clip's full length, so FinTrancision is called when
		// the move ends.
		AnimationClip clip = new AnimationClip { name = nombre, length = 0.3f, mueve = true, desde = desde, hasta = hasta };
		clip.AddEvent(new AnimationEvent { time = 0.3f, functionName = "FinTrancision" });
		animacion.AddClip(clip, nombre);
	}

	static GameObject PrefabModelo(string nombre, Vector3 tamano, string tag = null)
	{
		GameObject go = Prefab(nombre, tag);
		Modelo(go, tamano);
		return go;
	}

	static List<Nivel> Niveles()
	{
		List<Nivel> niveles = new List<Nivel>();
		// Speed and unlocked items grow along the list: the arm levels run at 5 and unlock 2, and
		// the leg levels run at 5.5 and unlock 3.
		niveles.Add(NuevoNivel("Brazo derecho", Nivel.TipoMuro.normal, ManejadorTutorial.TipoTutorial.MoverBrazoDer, 5, 2));
		niveles.Add(NuevoNivel("Brazo izquierdo", Nivel.TipoMuro.normal, ManejadorTutorial.TipoTutorial.MoverBrazoIzq, 5, 2));
		niveles.Add(NuevoNivel("Pierna derecha", Nivel.TipoMuro.normal, ManejadorTutorial.TipoTutorial.MoverPiernaDer, 5.5f, 3));
		niveles.Add(NuevoNivel("Pierna izquierda", Nivel.TipoMuro.normal, ManejadorTutorial.TipoTutorial.MoverPiernaIzq, 5.5f, 3));
		niveles.Add(NuevoNivel("Piernas abiertas", Nivel.TipoMuro.abrirPiernas, ManejadorTutorial.TipoTutorial.Nulo, 6, 4));
		niveles.Add(NuevoNivel("Girar", Nivel.TipoMuro.girado, ManejadorTutorial.TipoTutorial.GirarDerecha, 6, 4));
		// This level is index 6, which the next lines address by number; adding or reordering
		// levels before it moves that index.
		niveles.Add(NuevoNivel("Saltar", Nivel.TipoMuro.saltar, ManejadorTutorial.TipoTutorial.Saltar, 6, 5));
		// Un muro de salto no deja indices de hoyos: los lados normales le dan al tutorial los suyos.
		niveles[6].tipoMuroIzq = Nivel.TipoMuro.normal;
		niveles[6].tipoMuroDer = Nivel.TipoMuro.normal;
		niveles.Add(NuevoNivel("Solido", Nivel.TipoMuro.solido, ManejadorTutorial.TipoTutorial.MoverIzquierda, 6, 5));
		niveles.Add(NuevoNivel("Aleatorio", Nivel.TipoMuro.aleatorios, ManejadorTutorial.TipoTutorial.Nulo, 5, 5));
		return niveles;
	}

	static Nivel NuevoNivel(string nombre, Nivel.TipoMuro tipo, ManejadorTutorial.TipoTutorial tutorial, float velocidad, int items)
	{
		Nivel n = new Nivel();
		n.nombre = nombre;
		// All three wall positions start with the same type. numManos 3 and numPies 2 match the
		// three arm pieces and two foot pieces per side built in PrefabMuro.
		n.tipoMuroCentro = tipo;
		n.tipoMuroIzq = tipo;
		n.tipoMuroDer = tipo;
		n.numManos = 3;
		n.numPies = 2;
		n.numeroMuros = 3;
		n.velocidad = velocidad;
		n.tutorial = tutorial;
		n.itemsDesbloqueado = items;
		n.posAleatoria = false;
		return n;
	}

	// ---- muros y obstaculos ----

	static GameObject Pieza(string nombre, Vector3 tamano)
	{
		// Every wall piece is tagged "Muro" and has a TriggerMuro and a box the same size as its
		// model.
		GameObject go = Prefab(nombre, "Muro");
		Modelo(go, tamano);
		Caja(go, tamano);
		go.AddComponent<TriggerMuro>();
		return go;
	}

	static GameObject[] Piezas(string nombre, int cantidad, Vector3 tamano)
	{
		GameObject[] piezas = new GameObject[cantidad];
		// Names get the index appended, so three pieces are "BrazoDer0" to "BrazoDer2".
		for(int i = 0; i < cantidad; i++)
			piezas[i] = Pieza(nombre + i, tamano);
		return piezas;
	}

	static GameObject PrefabMuro()
	{
		GameObject go = Prefab("Muro");
		// The wall body is 12 by 4 by 0.5. Hand pieces are 1.5 by 2 and foot pieces 1.5 by 1.5,
		// while the solid and turned pieces are 4 by 4.
		Modelo(go, new Vector3(12, 4, 0.5f));
		go.AddComponent<DisolverMuro>();
		Muro muro = go.AddComponent<Muro>();
		muro.brazoDer = Piezas("BrazoDer", 3, new Vector3(1.5f, 2, 0.5f));
		muro.brazoIzq = Piezas("BrazoIzq", 3, new Vector3(1.5f, 2, 0.5f));
		muro.pieDer = Piezas("PieDer", 2, new Vector3(1.5f, 1.5f, 0.5f));
		muro.pieIzq = Piezas("PieIzq", 2, new Vector3(1.5f, 1.5f, 0.5f));
		muro.muroAbrirPiernas = Pieza("MuroAbrirPiernas", new Vector3(4, 1.5f, 0.5f));
		muro.muroSalto = Pieza("MuroSalto", new Vector3(4, 1, 0.5f));
		muro.muroSolidoPrefab = Pieza("MuroSolido", new Vector3(4, 4, 0.5f));
		muro.murosGirados = Piezas("MuroGirado", 2, new Vector3(4, 4, 0.5f));
		muro.muroOffsetPrefab = Pieza("MuroOffset", new Vector3(4, 1, 0.5f));
		muro.aceleradorPrefab = PrefabModelo("Acelerador", new Vector3(1, 0.1f, 1));
		muro.fondoMuro = PrefabModelo("FondoMuro", new Vector3(12, 4, 0.1f));
		muro.posInicial = Objeto("PosInicial", go).transform;
		return go;
	}

	static GameObject PrefabVentilador()
	{
		GameObject raiz = Prefab("Ventilador");
		// The blades carry the "Muro" tag and the Ventilador component, with the mesh collider
		// sized to the 6 by 6 by 0.5 model; rootVentilador points back at the untagged root.
		GameObject aspas = Objeto("Aspas", raiz, "Muro");
		Modelo(aspas, new Vector3(6, 6, 0.5f));
		Ventilador ventilador = aspas.AddComponent<Ventilador>();
		aspas.GetComponent<MeshCollider>().size = new Vector3(6, 6, 0.5f);
		ventilador.rootVentilador = raiz;
		return raiz;
	}

	static GameObject PrefabSierra()
	{
		GameObject raiz = Prefab("Sierra");
		// The blade holds Sierra and a 2 by 2 by 0.5 box collider. The visible 2 by 2 by 0.2 model
		// sits on its own child, handed to Sierra along with the support and the root.
		GameObject hoja = Objeto("Hoja", raiz, "Muro");
		Sierra sierra = hoja.AddComponent<Sierra>();
		hoja.GetComponent<BoxCollider>().size = new Vector3(2, 2, 0.5f);
		GameObject modelo = Objeto("ModeloSierra", hoja);
		Modelo(modelo, new Vector3(2, 2, 0.2f));
		sierra.modeloSierra = modelo.transform;
		sierra.soporteSierra = Objeto("SoporteSierra", hoja).transform;
		sierra.rootSierra = raiz.transform;
		return raiz;
	}

	static GameObject PrefabRagdoll()
	{
		GameObject raiz = Prefab("Ragdoll");
		// Six parts, each a 0.3-unit model with its own Rigidbody.
		foreach(string hueso in new string[] { "Cuerpo", "Cabeza", "ManoDer", "ManoIzq", "PieDer", "PieIzq" })
		{
			GameObject h = Objeto(hueso, raiz);
			Modelo(h, new Vector3(0.3f, 0.3f, 0.3f));
			h.AddComponent<Rigidbody>();
		}
		return raiz;
	}

	// ---- el jugador ----

	static GameObject PrefabJugador(Camera camara)
	{
		GameObject raiz = Prefab("Jugador");
		// The root holds ReferenciasJugador, which gathers the pieces built below; the Animator,
		// AnimatorJugador and Jugador live on the Robot child.
		ReferenciasJugador r = raiz.AddComponent<ReferenciasJugador>();
		GameObject robot = Objeto("Robot", raiz);
		Animator animator = robot.AddComponent<Animator>();
		AnimatorJugador animatorJugador = robot.AddComponent<AnimatorJugador>();
		Jugador jugador = robot.AddComponent<Jugador>();

		RuntimeAnimatorController controlador = new RuntimeAnimatorController { name = "ControladorJugador" };
		controlador.estados.AddRange(estados);
		// El clip del salto levanta los dos pies por encima de la base: el salto no tiene IK propio.
		Vector3 pies = new Vector3(0, 0.8f, 0);
		// Of the four offsets, only the first two are lifted, by 0.8 units.
		controlador.poses["Base.salto"] = new Vector3[] { pies, pies, Vector3.zero, Vector3.zero };
		animatorJugador.animator = animator;
		animatorJugador.parametroTransicion = "transicion";
		animatorJugador.parametroDireccionCurva = "direccionCurva";
		animatorJugador.listaEstados = new List<string>(estados);
		// Each row becomes two records: an AnimatorJugador entry with the StringToHash of both
		// full names, and a 0.3-second controller transition on "transicion". For { "frente",
		// "abajo", 1 }, both go from "Base.frente" to "Base.abajo" when the parameter is 1. The
		// value 4 appears twice: abajo to subir, then subir to frente.
		for(int i = 0; i < transiciones.GetLength(0); i++)
		{
			string inicio = "Base." + transiciones[i, 0], fin = "Base." + transiciones[i, 1];
			// The cast unboxes the int stored in the object table; any other value type there
			// throws InvalidCastException.
			int valor = (int)transiciones[i, 2];
			animatorJugador.listaTransiciones.Add(new AnimatorJugador.TransicionAnimatorList {
				estadoInicio = inicio, hashEstadoInicio = Animator.StringToHash(inicio),
				estadoFin = fin, hashEstadoFin = Animator.StringToHash(fin), triggerTransicion = valor });
			controlador.transiciones.Add(new RuntimeAnimatorController.Transicion {
				desde = inicio, hasta = fin, parametro = "transicion", valor = valor, duracion = 0.3f });
		}
		animator.runtimeAnimatorController = controlador;

		// The 2-high body centred at y 1 spans from the feet at y 0 to the head at y 2. Hands sit
		// at x ±0.6 and height 1.2, and feet at x ±0.2 on the ground.
		GameObject cuerpo = Objeto("Cuerpo", robot, new Vector3(0, 1, 0));
		r.rendererJugador = cuerpo.AddComponent<SkinnedMeshRenderer>();
		r.rendererJugador.size = new Vector3(1, 2, 0.5f);
		r.rendererJugador.sharedMaterial = Material("Robot");
		GameObject jetPack = Objeto("JetPack", robot, new Vector3(0, 1.2f, -0.4f));
		Modelo(jetPack, new Vector3(0.5f, 0.6f, 0.3f), Material("JetPack"));
		GameObject jetPackEfecto = Objeto("JetPackEfecto", robot, new Vector3(0, 0.8f, -0.4f));
		jetPackEfecto.SetActive(false);
		GameObject cabeza = Objeto("Cabeza", robot, new Vector3(0, 2, 0));
		Transform manoDer = Objeto("ManoDer", robot, new Vector3(0.6f, 1.2f, 0)).transform;
		Transform manoIzq = Objeto("ManoIzq", robot, new Vector3(-0.6f, 1.2f, 0)).transform;
		Transform pieDer = Objeto("PieDer", robot, new Vector3(0.2f, 0, 0)).transform;
		Transform pieIzq = Objeto("PieIzq", robot, new Vector3(-0.2f, 0, 0)).transform;
		// huesosIk is indexed by the AvatarIKGoal value, so each bone lands in its goal's slot
		// whatever order the enum uses.
		animator.huesosIk[(int)AvatarIKGoal.RightHand] = manoDer;
		animator.huesosIk[(int)AvatarIKGoal.LeftHand] = manoIzq;
		animator.huesosIk[(int)AvatarIKGoal.RightFoot] = pieDer;
		animator.huesosIk[(int)AvatarIKGoal.LeftFoot] = pieIzq;

		GameObject troncoObjeto = Objeto("Tronco", robot, new Vector3(0, 1.2f, 0));
		Tronco tronco = troncoObjeto.AddComponent<Tronco>();
		tronco.jugador = jugador;
		tronco.camara = camara;
		tronco.colliderTronco = Objeto("ColliderTronco", troncoObjeto, Vector3.zero);
		Caja(tronco.colliderTronco, new Vector3(0.8f, 0.8f, 0.5f));
		// The turned trunk collider matches the straight one in size but starts inactive.
		tronco.colliderTroncoGirado = Objeto("ColliderTroncoGirado", troncoObjeto, Vector3.zero);
		Caja(tronco.colliderTroncoGirado, new Vector3(0.8f, 0.8f, 0.5f));
		tronco.colliderTroncoGirado.SetActive(false);
		// The body box tagged "Player" is 1 by 2 by 0.5 and centred at y 1.
		GameObject colision = Objeto("Colision", robot, "Player");
		colision.transform.localPosition = new Vector3(0, 1, 0);
		Caja(colision, new Vector3(1, 2, 0.5f));
		colision.layer = CapaIgnorarRayos;

		// This order (right hand, left hand, right foot, left foot) must match CrearIk, which
		// pairs metas[i] with BrazoDer, BrazoIzq, PiernaDer and PiernaIzq by index.
		IkGoal[] metas = {
			Meta(robot, "MetaManoDer", AvatarIKGoal.RightHand, manoDer), Meta(robot, "MetaManoIzq", AvatarIKGoal.LeftHand, manoIzq),
			Meta(robot, "MetaPieDer", AvatarIKGoal.RightFoot, pieDer), Meta(robot, "MetaPieIzq", AvatarIKGoal.LeftFoot, pieIzq) };
		IKStencil stencil = Objeto("Stencil", robot).AddComponent<IKStencil>();
		// The mask starts at 0.1 in x and is 0.9 wide and 1 high.
		stencil.stencilMask = new Rect(0.1f, 0, 0.9f, 1);

		jugador.jugadorTransform = robot.transform;
		jugador.animatorJugador = animatorJugador;
		jugador.ikGoals = metas;
		jugador.troncoJugador = tronco;
		jugador.tiempoSalto = 1;
		// The four poses share the same goals. abajo lowers its limb colliders by 0.5, and the two
		// bent poses are IkRotacion turned by -30 and 30.
		jugador.ikFrontal = CrearIk<Ik>("IkFrontal", robot, jugador, metas, cabeza.transform, camara, stencil, 0);
		jugador.ikAbajo = CrearIk<Ik>("IkAbajo", robot, jugador, metas, cabeza.transform, camara, stencil, -0.5f);
		jugador.ikDobladoIzq = CrearIk<IkRotacion>("IkDobladoIzq", robot, jugador, metas, cabeza.transform, camara, stencil, 0);
		((IkRotacion)jugador.ikDobladoIzq).rotacion = -30;
		jugador.ikDobladoDer = CrearIk<IkRotacion>("IkDobladoDer", robot, jugador, metas, cabeza.transform, camara, stencil, 0);
		((IkRotacion)jugador.ikDobladoDer).rotacion = 30;
		// The missile is a 0.2 by 0.2 by 0.6 model tagged "Misil", with a matching box and a
		// Rigidbody. It leaves from two points at x ±0.3, 1.6 high and 0.3 forward.
		GameObject misil = PrefabModelo("Misil", new Vector3(0.2f, 0.2f, 0.6f), "Misil");
		Caja(misil, new Vector3(0.2f, 0.2f, 0.6f));
		misil.AddComponent<Rigidbody>();
		jugador.misil = misil;
		jugador.prefabExplosion1 = PrefabModelo("Explosion1", Vector3.one);
		jugador.salidaMisil = new Transform[] {
			Objeto("SalidaMisil0", robot, new Vector3(0.3f, 1.6f, 0.3f)).transform,
			Objeto("SalidaMisil1", robot, new Vector3(-0.3f, 1.6f, 0.3f)).transform };

		r.jugador = jugador;
		r.robotJugador = robot;
		r.objetoColision = colision;
		r.jetPackEfecto = jetPackEfecto;
		r.jetPackModelo = jetPack;
		r.pieDerecho = pieDer;
		r.pieIzquierdo = pieIzq;
		r.robotMovimientoJetPack = robot.transform;
		r.tronco = troncoObjeto;
		r.animator = animator;
		return raiz;
	}

	static IkGoal Meta(GameObject robot, string nombre, AvatarIKGoal meta, Transform hueso)
	{
		IkGoal goal = Objeto(nombre, robot).AddComponent<IkGoal>();
		goal.ikGoal = meta;
		goal.hueso = hueso;
		return goal;
	}

	/// <summary>Una pose: sus cuatro extremidades (brazo der, brazo izq, pierna der, pierna izq) con
	/// su collider para tocarlas y los puntos a los que se acercan.</summary>
	static T CrearIk<T>(string nombre, GameObject robot, Jugador jugador, IkGoal[] metas, Transform cabeza, Camera camara, IKStencil stencil, float bajar) where T : Ik
	{
		GameObject go = Objeto(nombre, robot);
		T ik = go.AddComponent<T>();
		ik.jugador = jugador;
		ik.jugadorTransform = robot.transform;
		ik.huesoReferencia = cabeza;
		ik.camara = camara;
		ik.tiempoAcercamiento = 0.3f;
		ik.stencilTouchIK = stencil;
		ik.padreCollidersIk = Objeto("Colliders" + nombre, robot);
		string[] limbs = { "BrazoDer", "BrazoIzq", "PiernaDer", "PiernaIzq" };
		for(int i = 0; i < 4; i++)
		{
			// Each limb collider is a 0.6 box at the bone's local position, moved by bajar. Arms
			// get four reach points and legs get three.
			Vector3 hueso = metas[i].hueso.localPosition + new Vector3(0, bajar, 0);
			GameObject col = Objeto("Collider" + limbs[i] + nombre, ik.padreCollidersIk, hueso);
			Caja(col, new Vector3(0.6f, 0.6f, 0.6f));
			int puntos = i < 2 ? 4 : 3;
			Extremidad e = new Extremidad();
			e.ikGoal = metas[i];
			// No extra limbs are chained to any limb.
			e.extraExtremidades = new Extremidad[0];
			e.colliderGo = col;
			e.colliderPuntos = new Transform[puntos];
			for(int p = 0; p < puntos; p++)
			{
				// Right limbs (even i) step in +x and left limbs in -x. Point p sits lado * 0.4 *
				// p across and 0.3 * (p - 1) up. For IkFrontal's right hand at (0.6, 1.2) this
				// gives (0.6, 0.9), (1.0, 1.2), (1.4, 1.5) and (1.8, 1.8).
				float lado = i % 2 == 0 ? 1 : -1;
				GameObject punto = Objeto("Punto" + p, ik.padreCollidersIk, hueso + new Vector3(lado * 0.4f * p, 0.3f * (p - 1), 0));
				// The points keep a model only for their position; its renderer is switched off.
				Modelo(punto, new Vector3(0.1f, 0.1f, 0.1f)).enabled = false;
				e.colliderPuntos[p] = punto.transform;
			}
			ik.listaExtremidades.Add(e);
		}
		return ik;
	}

	// ---- la pista ----

	static GameObject Seccion(string nombre, Vector3 tamano, Vector3 puntoFinal, float giro)
	{
		// A section prefab is a model plus a PuntoFinal child that marks where the next section
		// joins and which way it faces.
		GameObject go = Prefab(nombre);
		Modelo(go, tamano);
		GameObject punto = Objeto("PuntoFinal", go, puntoFinal);
		punto.transform.localRotation = Quaternion.Euler(0, giro, 0);
		return go;
	}

	static void ConstruirEscenario(ControlEscenario escenario, Plataforma plataforma)
	{
		// Straight pieces are 180 long. The end trigger and PuntoFinal sit at z 180 and the start
		// trigger at z 10; both triggers are 20 wide and 4 high.
		float largo = 180;
		escenario.plataforma = plataforma;
		GameObject recta = Prefab("SeccionRecta");
		Modelo(recta, new Vector3(20, 1, largo));
		// El trigger final va primero: ControlEscenario le da la seccion siguiente al primero que encuentra.
		GameObject fin = Objeto("TriggerFinSeccion", recta, new Vector3(0, 0.5f, largo));
		Caja(fin, new Vector3(20, 4, 1));
		fin.layer = CapaIgnorarRayos;
		fin.AddComponent<TriggerTunel>().tipoTriggerTunel = TriggerTunel.TipoTriggerTunel.finalSeccion;
		GameObject inicio = Objeto("TriggerInicioSeccion", recta, new Vector3(0, 0.5f, 10));
		Caja(inicio, new Vector3(20, 4, 1));
		inicio.layer = CapaIgnorarRayos;
		inicio.AddComponent<TriggerTunel>().tipoTriggerTunel = TriggerTunel.TipoTriggerTunel.inicioSeccion;
		Objeto("PuntoFinal", recta, new Vector3(0, 0, largo));
		escenario.seccionRecta = recta;

		float radio = 10;
		escenario.seccionesGiroY = new List<Seccion>();
		for(int s = 0; s < 2; s++)
		{
			// s 0 builds the right curve and s 1 the left. With radio 10, the right curve ends at
			// (10, 0, 10) turned 90 degrees, and the left at (-10, 0, 10) turned -90.
			int signo = s == 0 ? 1 : -1;
			Seccion seccion = new Seccion();
			seccion.nombre = s == 0 ? "Derecha" : "Izquierda";
			// global:: reaches the Seccion type, because inside this class the bare name Seccion
			// finds the Seccion method.
			seccion.tipo = global::Seccion.TipoFinSeccion.Giro;
			seccion.angulo = new Vector3(0, 90 * signo, 0);
			seccion.radio = radio;
			seccion.signo = signo;
			seccion.modelo = Seccion("Curva" + seccion.nombre, new Vector3(20, 1, 20), new Vector3(radio * signo, 0, radio), 90 * signo);
			seccion.piso = PrefabModelo("Piso" + seccion.nombre, new Vector3(20, 0.1f, largo));
			seccion.tunel = PrefabModelo("TunelCurva" + seccion.nombre, new Vector3(20, 8, 20));
			escenario.seccionesGiroY.Add(seccion);
		}
		escenario.prefabPisoEscenario = new GameObject[] { PrefabModelo("PisoEscenario", new Vector3(20, 0.1f, largo)) };
		Escenario ciudad = new Escenario();
		ciudad.nombreNivel = "Ciudad";
		ciudad.materialPiso = Material("Piso");
		ciudad.prefabProp = new GameObject[] { PrefabModelo("Poste", new Vector3(0.5f, 6, 0.5f)), PrefabModelo("Arbol", new Vector3(2, 5, 2)) };
		ciudad.prefabPropExterno = new GameObject[0];
		// There is only one scenery, "Ciudad", with two props and no outer props; the three
		// buildings are shared through listaModelosExternos.
		escenario.escenario = new Escenario[] { ciudad };
		escenario.listaModelosExternos = new GameObject[] {
			PrefabModelo("Edificio1", new Vector3(10, 30, 10)), PrefabModelo("Edificio2", new Vector3(12, 40, 12)), PrefabModelo("Edificio3", new Vector3(8, 20, 8)) };
		GameObject pasillo = Prefab("TunelPasillo");
		// The corridor model is as long as a straight section: 20 by 8 by 180.
		Modelo(Objeto("tunelRecta1", pasillo), new Vector3(20, 8, largo));
		escenario.tunelSeccionRecta = pasillo;
		escenario.texturasTunelPasillo = new Texture[] { Textura("pasillo1"), Textura("pasillo2") };

		// Los dos triggers son los primeros hijos: ControlEscenario les da el juego por indice.
		GameObject tunel = Prefab("Tunel");
		TriggerCambioSkybox[] cambios = new TriggerCambioSkybox[2];
		for(int i = 0; i < 2; i++)
		{
			// Only the first trigger gets the tag "TrigerInicialCompuerta". Both are 12 by 6
			// boxes, the size of the gate prefab.
			GameObject trigger = Objeto("TriggerCompuerta" + (i + 1), tunel, i == 0 ? "TrigerInicialCompuerta" : null);
			Caja(trigger, new Vector3(12, 6, 1));
			trigger.layer = CapaIgnorarRayos;
			cambios[i] = trigger.AddComponent<TriggerCambioSkybox>();
		}
		// The two 5-wide gates at x ±2.5 together cover x -5 to 5, and both triggers share them.
		GameObject compuerta1 = Objeto("Compuerta1", tunel, new Vector3(-2.5f, 0, 0));
		GameObject compuerta2 = Objeto("Compuerta2", tunel, new Vector3(2.5f, 0, 0));
		Modelo(compuerta1, new Vector3(5, 6, 0.5f));
		Modelo(compuerta2, new Vector3(5, 6, 0.5f));
		foreach(TriggerCambioSkybox cambio in cambios)
		{
			cambio.Compuerta1 = compuerta1;
			cambio.Compuerta2 = compuerta2;
		}
		escenario.prefabTunel = tunel;
	}

	// ---- tutorial, menu del juego y hud ----

	static ManejadorTutorial ConstruirTutorial(Juego juego, Jugador jugador, BaseJugador baseJugador)
	{
		GameObject go = Objeto("ManejadorTutorial");
		go.AddComponent<AudioSource>();
		ManejadorTutorial manejador = go.AddComponent<ManejadorTutorial>();
		manejador.jugador = jugador;
		manejador.juego = juego;
		manejador.baseJugador = baseJugador;
		manejador.sonidoDeslizar = Sonido("tutorialDeslizar");
		manejador.sonidoValidar = Sonido("tutorialValidar");
		// Los puntos de la guia van con la base, para que la guia siga al jugador.
		manejador.posInicial = Objeto("TutorialPosInicial", baseJugador.gameObject).transform;
		manejador.posFinal = Objeto("TutorialPosFinal", baseJugador.gameObject).transform;
		// One guide prefab per TipoTutorial value, stored at the index equal to that value, so the
		// array follows the enum's values 0 to count - 1.
		int tipos = System.Enum.GetValues(typeof(ManejadorTutorial.TipoTutorial)).Length;
		manejador.prefabsTutorial = new GameObject[tipos];
		for(int i = 0; i < tipos; i++)
		{
			ManejadorTutorial.TipoTutorial tipo = (ManejadorTutorial.TipoTutorial)i;
			GameObject guia = Prefab("Tutorial" + tipo);
			Modelo(guia, new Vector3(0.3f, 0.3f, 0.3f));
			// The trail starts disabled.
			guia.AddComponent<TrailRenderer>().enabled = false;
			Tutorial tutorial = guia.AddComponent<Tutorial>();
			tutorial.tipoTutorial = tipo;
			tutorial.posInicial = manejador.posInicial;
			tutorial.posFinal = manejador.posFinal;
			manejador.prefabsTutorial[i] = guia;
		}
		return manejador;
	}

	static MenuJuego ConstruirMenuJuego(Opciones o, Juego juego)
	{
		MenuJuego menu = Objeto("MenuJuego").AddComponent<MenuJuego>();
		menu.juego = juego;
		menu.menuOpciones = o.menuOpciones;
		menu.publicidad = o.publicidad;
		menu.panelOpciones = o.menuOpciones.panelOpciones;
		menu.panelHUD = new GameObject[2];
		menu.panelPausa = new GameObject[2];
		menu.panelSaveMe = new GameObject[2];
		menu.btnContinuar = new GameObject[2];
		menu.labelNumeroMuros = new UILabel[2];
		menu.labelPuntos = new UILabel[2];
		// Each panel is built twice, once under each o.interfaz entry: index 0 is portrait and 1
		// is landscape, as the SaveMe sprites show. Pause and SaveMe start hidden, and the HUD
		// starts shown.
		for(int i = 0; i < 2; i++)
		{
			GameObject hud = Objeto("PanelHUD", o.interfaz[i]);
			Etiqueta("BotonPausa", hud, "Pause");
			menu.panelHUD[i] = hud;
			GameObject pausa = Objeto("PanelPausa", o.interfaz[i]);
			menu.labelNumeroMuros[i] = Etiqueta("LabelNumeroMuros", pausa, string.Empty);
			Etiqueta("TituloPuntos", pausa, "Points", o.traducibles);
			menu.labelPuntos[i] = Etiqueta("LabelPuntos", pausa, "0");
			menu.btnContinuar[i] = Etiqueta("BtnContinuar", pausa, "Continue", o.traducibles).gameObject;
			foreach(string boton in new string[] { "Retry", "Scores", "Menu", "More" })
				Etiqueta("Btn" + boton, pausa, boton, o.traducibles);
			pausa.SetActive(false);
			menu.panelPausa[i] = pausa;
			GameObject salvame = Objeto("PanelSaveMe", o.interfaz[i]);
			Etiqueta("LabelSaveMe", salvame, "Save me", o.traducibles);
			UISprite[] sprites = new UISprite[6];
			for(int s = 0; s < sprites.Length; s++)
				sprites[s] = Sprite("SaveMe" + s, salvame);
			if(i == 0)
				menu.spritesSaveMePortrait = sprites;
			else
				menu.spritesSaveMeLandscape = sprites;
			salvame.SetActive(false);
			menu.panelSaveMe[i] = salvame;
		}
		o.diccionario.todosLabels = o.traducibles.ToArray();
		return menu;
	}

	static GUITexture Boton(string nombre, Vector3 posicion, int alineacionH, Hud hud)
	{
		GameObject go = Objeto(nombre);
		go.transform.position = posicion;
		GUITexture textura = go.AddComponent<GUITexture>();
		textura.texture = Textura(nombre);
		// The texture has the object's name and a 96 by 96 pixel inset. It is registered with the
		// HUD as objType 1 together with its horizontal alignment.
		textura.pixelInset = new Rect(0, 0, 96, 96);
		GuiObject gui = new GuiObject();
		gui.guiObj = textura;
		gui.objType = 1;
		gui.alineacionH = alineacionH;
		hud.guiObjects.Add(gui);
		return textura;
	}

	static void ConstruirHud(Opciones o, Juego juego, Jugador jugador, BaseJugador baseJugador)
	{
		Hud hud = Objeto("Hud").AddComponent<Hud>();
		hud.juego = juego;
		hud.jugador = jugador;
		hud.baseJugador = baseJugador;
		hud.publicidad = o.publicidad;
		hud.menuOpciones = o.menuOpciones;
		hud.skinJuego = o.skin;
		hud.btnSaveMe = Textura("btnSaveMe");
		// texturaBtnSaveme starts as the same texture as btnSaveMe.
		hud.texturaBtnSaveme = hud.btnSaveMe;
		hud.menuPausa_Perder = Objeto("MenuPausaPerder");
		hud.hudSaveMe = Objeto("HudSaveMe");
		hud.botonContinuar = Objeto("BotonContinuar");
		hud.numMuros = Objeto("NumMuros").AddComponent<GUIText>();
		// Pause and accelerate sit on the right (x 1, alignment 1). Missile, slow time and
		// transparency sit on the left (x 0, alignment 0), stacked 0.12 apart from 0.3 down to
		// 0.06.
		hud.btnPausa = Boton("BtnPausa", new Vector3(1, 0.88f, 0), 1, hud);
		hud.btnMisil = Boton("BtnMisil", new Vector3(0, 0.3f, 0), 0, hud);
		hud.btnTiempoLento = Boton("BtnTiempoLento", new Vector3(0, 0.18f, 0), 0, hud);
		hud.btnTransparente = Boton("BtnTransparente", new Vector3(0, 0.06f, 0), 0, hud);
		hud.btnAcelerar = Boton("BtnAcelerar", new Vector3(1, 0.06f, 0), 1, hud);
	}
}
