/*
 * Builds in code the objects both scenes share and wires their references to each other. These are
 * a UI root with a portrait and a landscape interface, the MenuOpciones object carrying the menu,
 * dictionary and panel scripts, the alert window, the ad object, the item administrator and the
 * IAP manager. Construir first creates the components and links them. It then calls
 * ConstruirPaneles once per orientation index and ConstruirItems, and these fill two-slot arrays
 * on those components, one slot per orientation. Every translatable label made along the way is
 * gathered in traducibles, and the dictionary receives a copy of that list at the end.
 */
using System.Collections.Generic;
using UnityEngine;
using static Fabrica;

/// <summary>
/// Lo que las dos escenas comparten, como lo dejaria su inspector: el objeto MenuOpciones con sus
/// paneles (sesion, tienda, compras, puntajes, logros, configuracion) en las dos orientaciones,
/// la ventana de alerta, la publicidad, los items y el IAPManager.
/// </summary>
public class Opciones
{
	public GameObject objeto;
	public MenuOpciones menuOpciones;
	public Diccionario diccionario;
	public VentanaAlerta ventana;
	public Publicidad publicidad;
	public AdministradorItems admin;
	/// <summary>
	/// Index 0 is portrait and 1 is landscape; every two-slot array filled here uses the same index
	/// for the same orientation.
	/// </summary>
	public GameObject[] interfaz = new GameObject[2];
	/// <summary>
	/// Filled by every Etiqueta call that is passed this list. EscenaMenu keeps adding to it after
	/// Construir returns, so it has to hand the dictionary a new copy.
	/// </summary>
	public List<UILabel> traducibles = new List<UILabel>();
	public GUISkin skin;
	/// <summary>La red de la publicidad de las escenas; la opcion --publicidad la cambia.</summary>
	public static Publicidad.RedPublicidad redPublicidad = Publicidad.RedPublicidad.revmob;

	/// <summary>
	/// The four arrays are parallel: entry n of each describes the same item, and ConstruirItems
	/// also casts n to Item.TipoItem. For example, index 3 is Rockets, key cohetes, price 200 and
	/// pack 3. Their order and their length of five must stay in step with each other and with the
	/// enum.
	/// </summary>
	public static readonly string[] nombresItems = { "Coins", "Slow time", "Invisibility", "Rockets", "Lifes" };
	static readonly string[] llavesItems = { "monedas", "tiempoLento", "invisibilidad", "cohetes", "vidas" };
	static readonly int[] preciosItems = { 0, 150, 150, 200, 250 };
	static readonly int[] packsItems = { 0, 3, 3, 3, 1 };

	public static Opciones Construir()
	{
		Opciones o = new Opciones();
		GameObject raiz = Objeto("UI Root");
		o.interfaz[0] = Objeto("InterfazPortrait", raiz);
		o.interfaz[1] = Objeto("InterfazLandScape", raiz);

		o.objeto = Objeto("MenuOpciones");
		o.objeto.AddComponent<AudioSource>();
		o.menuOpciones = o.objeto.AddComponent<MenuOpciones>();
		o.diccionario = o.objeto.AddComponent<Diccionario>();
		PanelLogin login = o.objeto.AddComponent<PanelLogin>();
		PanelTienda tienda = o.objeto.AddComponent<PanelTienda>();
		PanelPuntajes puntajes = o.objeto.AddComponent<PanelPuntajes>();
		PanelLogros logros = o.objeto.AddComponent<PanelLogros>();
		PanelCompraCoins compra = o.objeto.AddComponent<PanelCompraCoins>();

		o.ventana = Objeto("VentanaAlerta").AddComponent<VentanaAlerta>();
		o.publicidad = Objeto("Publicidad").AddComponent<Publicidad>();
		// Read from the static field at build time, so each scene gets whatever network was set
		// before it was built.
		o.publicidad.redPublicidad = redPublicidad;
		o.publicidad.admobActivo = true;
		o.admin = Objeto("AdministradorItems").AddComponent<AdministradorItems>();
		o.admin.panelCompraCoins = compra;

		GameObject iap = Objeto("IAPManager");
		iap.AddComponent<AudioSource>();
		IAPManager manager = iap.AddComponent<IAPManager>();
		manager.adminItems = o.admin;
		manager.ventanaAlerta = o.ventana;
		manager.publicidad = o.publicidad;
		manager.sndCompra = Sonido("compra");
		compra.iAPManager = manager;
		// The IAP manager and the coin purchase panel share the same clip object.
		compra.sndCompra = manager.sndCompra;

		o.skin = new GUISkin { name = "SkinJuego" };
		o.skin.customStyles = new GUIStyle[] { new GUIStyle("LabelNumeroMuros"), new GUIStyle("btnSaveMe") };
		o.skin.button.name = "button";
		CorrecionFuente correcion = Objeto("CorrecionFuente").AddComponent<CorrecionFuente>();
		correcion.guiJuego = o.skin;

		MenuOpciones m = o.menuOpciones;
		m.adminItems = o.admin;
		m.publicidad = o.publicidad;
		m.interfazPortrait = o.interfaz[0];
		m.interfazLandScape = o.interfaz[1];
		m.diccionario = o.diccionario;
		m.scriptPanelLogros = logros;
		m.scriptPanelTienda = tienda;
		m.scriptPanelPuntajes = puntajes;
		m.scriptPanelLogin = login;
		m.texturaFondo = Textura("fondoOpciones");
		login.menuOpciones = m;
		tienda.menuOpciones = m;
		tienda.diccionario = o.diccionario;
		tienda.ventanaEmergente = o.ventana;
		tienda.correcionFuente = correcion;
		tienda.sonidoTransaccionExitosa = Sonido("transaccionExitosa");
		tienda.sonidoTransaccionErronea = Sonido("transaccionErronea");
		puntajes.menuOpciones = m;
		puntajes.ventanaAlerta = o.ventana;
		logros.menuOpciones = m;
		compra.menuOpciones = m;

		// i selects both the interface parent and the array slot, so both orientations get
		// identical but separate objects.
		for(int i = 0; i < 2; i++)
		{
			o.ConstruirPaneles(i, login, tienda, puntajes, logros);
		}
		o.ConstruirItems();
		o.diccionario.todosLabels = o.traducibles.ToArray();
		return o;
	}

	/// <summary>
	/// Stores valor in slot i of a two-slot array and returns the array. A new array of two is
	/// created when the field is null or shorter than 2. So the call for i = 0 creates the array,
	/// and the call for i = 1 reuses it and fills the other slot. Callers must assign the result
	/// back to the field, or a newly created array is lost. i is only ever 0 or 1 here.
	/// </summary>
	static T[] Agregar<T>(T[] arreglo, int i, T valor)
	{
		if(arreglo == null || arreglo.Length < 2)
			arreglo = new T[2];
		arreglo[i] = valor;
		return arreglo;
	}

	/// <summary>
	/// Builds one orientation's copy of the options UI under interfaz[i]: the button bar, then the
	/// session, store, IAP, leaderboard, achievements and settings panels, then the alert window.
	/// Each object a script needs is stored in slot i of that script's array. Labels that no script
	/// reads are created only as children and are never stored.
	/// </summary>
	void ConstruirPaneles(int i, PanelLogin login, PanelTienda tienda, PanelPuntajes puntajes, PanelLogros logros)
	{
		MenuOpciones m = menuOpciones;
		List<UILabel> t = traducibles;
		GameObject opciones = Objeto("PanelOpciones", interfaz[i]);
		m.panelOpciones = Agregar(m.panelOpciones, i, opciones);
		// The panel title starts as Session, matching the session panel, the only sub-panel left
		// visible below.
		m.labelTituloPanel = Agregar(m.labelTituloPanel, i, Etiqueta("TituloPanel", opciones, "Session", t));
		Etiqueta("BotonSession", opciones, "Session", t);
		GameObject botonTienda = Etiqueta("BotonTienda", opciones, "Store", t).gameObject;
		m.botonPanelTienda = Agregar(m.botonPanelTienda, i, botonTienda.AddComponent<UIAnchor>());
		m.botonIAP = Agregar(m.botonIAP, i, Etiqueta("BotonIAP", opciones, "Buy Coins", t).gameObject);
		Etiqueta("BotonPuntajes", opciones, "Leaderboard", t);
		m.botonLogros = Agregar(m.botonLogros, i, Etiqueta("BotonLogros", opciones, "Achievement", t).gameObject);
		Etiqueta("BotonConfiguracion", opciones, "Settings", t);
		m.moreGames = Agregar(m.moreGames, i, Etiqueta("MoreGames", opciones, "More", t).gameObject);

		GameObject session = Objeto("PanelSession", opciones);
		m.panelSession = Agregar(m.panelSession, i, session);
		Etiqueta("LabelNickname", session, "Enter your nickname", t);
		UIInput input = Objeto("InputNickname", session).AddComponent<UIInput>();
		input.value = "nickname";
		login.inputNickname = Agregar(login.inputNickname, i, input);
		// These labels get no translatable list, so their text is never replaced by the
		// dictionary.
		login.btnGoogleLogin = Agregar(login.btnGoogleLogin, i, Etiqueta("BtnGoogleLogin", session, "Google Login").gameObject);
		login.btnGoogleLogOut = Agregar(login.btnGoogleLogOut, i, Etiqueta("BtnGoogleLogOut", session, "Google Logout").gameObject);
		login.labelOr = Agregar(login.labelOr, i, Etiqueta("LabelOr", session, "or").gameObject);

		GameObject panelTienda = Objeto("PanelTienda", opciones);
		m.panelTienda = Agregar(m.panelTienda, i, panelTienda);
		Etiqueta("LabelTusMonedas", panelTienda, "Your coins", t);
		// The coin count starts at 0 and stays out of traducibles, because its text is a number
		// set at run time.
		tienda.labelMonedasUsuario = Agregar(tienda.labelMonedasUsuario, i, Etiqueta("LabelMonedas", panelTienda, "0"));
		Etiqueta("LabelPoderes", panelTienda, "Get powerups with coins", t);

		GameObject iap = Objeto("PanelIAP", opciones);
		m.panelIAP = Agregar(m.panelIAP, i, iap);
		Etiqueta("BotonIAP1", iap, "1000 coins");
		Etiqueta("BotonIAP2", iap, "2500 coins");
		Etiqueta("BotonIAP3", iap, "Combo pack");

		GameObject panelPuntajes = Objeto("PanelPuntajes", opciones);
		m.panelPuntajes = Agregar(m.panelPuntajes, i, panelPuntajes);
		Etiqueta("TituloRank", panelPuntajes, "Rank", t);
		Etiqueta("TituloName", panelPuntajes, "Name", t);
		Etiqueta("TituloWalls", panelPuntajes, "Walls", t);
		GameObject scroll = Objeto("ScrollPuntajes", panelPuntajes);
		puntajes.uiScrollView = Agregar(puntajes.uiScrollView, i, scroll.AddComponent<UIScrollView>());
		// The leaderboard labels start empty; the leaderboard script fills them.
		puntajes.labelPosicionJugador = Agregar(puntajes.labelPosicionJugador, i, Etiqueta("LabelPosicion", scroll, string.Empty));
		puntajes.labelNombre = Agregar(puntajes.labelNombre, i, Etiqueta("LabelNombre", scroll, string.Empty));
		puntajes.labelMuros = Agregar(puntajes.labelMuros, i, Etiqueta("LabelMuros", scroll, string.Empty));
		puntajes.botonGloblal = Agregar(puntajes.botonGloblal, i, Etiqueta("BotonGlobal", panelPuntajes, "Global", t).gameObject);
		puntajes.botonGoogle = Agregar(puntajes.botonGoogle, i, Etiqueta("BotonGoogle", panelPuntajes, "Google").gameObject);
		puntajes.botonVerGoogle = Agregar(puntajes.botonVerGoogle, i, Etiqueta("BotonVerGoogle", panelPuntajes, "Google Leaderboard").gameObject);

		GameObject panelLogros = Objeto("PanelLogros", opciones);
		m.panelLogros = Agregar(m.panelLogros, i, panelLogros);
		// The same panel object goes into two arrays: the menu uses it to switch panels and the
		// achievements script uses it to fill the panel.
		logros.panelLogros = Agregar(logros.panelLogros, i, panelLogros);
		GameObject scrollLogros = Objeto("ScrollLogros", panelLogros);
		logros.scrollView = Agregar(logros.scrollView, i, scrollLogros.transform);
		logros.uiScrollView = Agregar(logros.uiScrollView, i, scrollLogros.AddComponent<UIScrollView>());
		Objeto("FondoLogros", scrollLogros, "prefabScrollView");
		// A separate prefab row is made per orientation, so each interface gets its own template.
		// It has no parent and is tagged like the scroll content.
		GameObject fila = Prefab("Logro", "prefabScrollView");
		fila.AddComponent<UILabel>();
		fila.AddComponent<UIAnchor>().enabled = false;
		// The children are created in this order: child 0 is LogroBloqueado and child 1 is
		// LogroDesbloqueado. The GetChild lookups below depend on that order, and swapping the
		// array would swap the two images.
		foreach(string imagen in new string[] { "LogroBloqueado", "LogroDesbloqueado" })
		{
			GameObject hijo = Objeto(imagen, fila, "prefabScrollView");
			hijo.AddComponent<UISprite>().spriteName = imagen;
			hijo.AddComponent<UIAnchor>().enabled = false;
			hijo.SetActive(false);
		}
		// The template row is hidden so that only the copies made from it appear.
		fila.SetActive(false);
		logros.prefabLogro = Agregar(logros.prefabLogro, i, fila);
		logros.prefabImgLogroBloqueado = Agregar(logros.prefabImgLogroBloqueado, i, fila.transform.GetChild(0).gameObject);
		logros.prefabImgLogroDesbloqueado = Agregar(logros.prefabImgLogroDesbloqueado, i, fila.transform.GetChild(1).gameObject);

		GameObject configuracion = Objeto("PanelConfiguracion", opciones);
		m.panelConfiguracion = Agregar(m.panelConfiguracion, i, configuracion);
		Etiqueta("BotonIngles", configuracion, "English");
		Etiqueta("BotonEspanol", configuracion, "Español");
		Etiqueta("BotonChino", configuracion, "中文");
		// Every sub-panel but the session one starts hidden, so the options panel opens on the
		// session view.
		foreach(GameObject panel in new GameObject[] { panelTienda, iap, panelPuntajes, panelLogros, configuracion })
			panel.SetActive(false);

		// The alert sits under the orientation's interface rather than under the options panel, so
		// hiding the options panel does not hide the alert.
		GameObject alerta = Objeto("PanelAlerta", interfaz[i]);
		ventana.ventanaAlerta = Agregar(ventana.ventanaAlerta, i, alerta);
		ventana.labelTitulo = Agregar(ventana.labelTitulo, i, Etiqueta("LabelTitulo", alerta, string.Empty));
		ventana.labelMensaje = Agregar(ventana.labelMensaje, i, Etiqueta("LabelMensaje", alerta, string.Empty));
		Etiqueta("BtnOk", alerta, "OK");
		GameObject cancelar = Objeto("BtnCancel", alerta);
		ventana.btnCancel = Agregar(ventana.btnCancel, i, cancelar);
		ventana.labelCancel = Agregar(ventana.labelCancel, i, Etiqueta("LabelCancel", cancelar, "Cancel"));
		// The alert starts hidden.
		alerta.SetActive(false);
	}

	/// <summary>Los cinco items, con sus etiquetas de cantidad y sus iconos en cada orientacion.</summary>
	void ConstruirItems()
	{
		Item[] items = new Item[5];
		for(int n = 0; n < 5; n++)
		{
			Item item = new Item();
			item.nombre = nombresItems[n];
			item.nombreLlave = llavesItems[n];
			// The cast makes the item type follow its array index: items[0] becomes TipoItem 0,
			// and so on.
			item.tipoItem = (Item.TipoItem)n;
			item.valorPack = preciosItems[n];
			item.cantidadItemsPack = packsItems[n];
			item.texturaPackItems = Textura("pack" + llavesItems[n]);
			item.texto = new UILabel[2];
			item.textura = new UISprite[2];
			// Each item gets one row per orientation under that interface. The row holds an icon
			// sprite named Icono plus the key and a count label starting at 0; neither is
			// translatable.
			for(int i = 0; i < 2; i++)
			{
				GameObject fila = Objeto("Item" + llavesItems[n], interfaz[i]);
				item.textura[i] = Sprite("Icono" + llavesItems[n], fila);
				item.texto[i] = Etiqueta("Cantidad" + llavesItems[n], fila, "0");
			}
			items[n] = item;
		}
		// The assignments go by index and follow the order of nombresItems; items[0] is Coins,
		// with price 0 and pack 0.
		admin.itemMoneda = items[0];
		admin.itemTiempoLento = items[1];
		admin.itemInvisibilidad = items[2];
		admin.itemCohetes = items[3];
		admin.itemVidas = items[4];
	}
}
