/*
 * Builds the menu scene in code: a tagged main camera, the shared objects from Opciones.Construir,
 * and a MenuPrincipal wired to those objects and to named textures. For each orientation index (0
 * portrait, 1 landscape, as in o.interfaz) it adds a main panel whose Play and Options labels are
 * anchored into a BotonesGrid. It also reuses the options panel Opciones already made and adds a
 * hidden loading panel with a label and a stretch bar.
 */
using System.Collections.Generic;
using UnityEngine;
using static Fabrica;

/// <summary>
/// La escena del menu (indice 0), armada como la dejaria su inspector: el menu principal en las
/// dos orientaciones, su panel de carga y las opciones.
/// </summary>
public static class EscenaMenu
{
	public static void Construir()
	{
		GameObject camara = Objeto("Main Camera", null, "MainCamera");
		camara.AddComponent<Camera>();
		camara.transform.position = new Vector3(0, 1, -10);

		// Opciones has to be built first, because every reference assigned to the menu below comes
		// from it.
		Opciones o = Opciones.Construir();
		MenuPrincipal menu = Objeto("MenuPrincipal").AddComponent<MenuPrincipal>();
		menu.menuOpciones = o.objeto;
		menu.menuOpcionesScript = o.menuOpciones;
		menu.ventanaEmergente = o.ventana;
		menu.publicidad = o.publicidad;
		menu.texturaCargando = Textura("cargando");
		menu.texturaFondo = Textura("fondo");
		menu.fondoPersonaje = Textura("fondoPersonaje");
		menu.texturaInstrucciones = Textura("instrucciones");
		menu.tituloNokabe = Textura("titulo");
		GameObject fondo = Objeto("FondoMenu");
		menu.fondoMenu = fondo.AddComponent<GUITexture>();
		menu.fondoMenu.texture = menu.texturaFondo;
		menu.textoProgreso = Objeto("TextoProgreso").AddComponent<GUIText>();

		menu.panelMenuPrincipal = new GameObject[2];
		menu.panelMenuOpciones = new GameObject[2];
		menu.panelLoading = new GameObject[2];
		menu.barraLoading = new UIStretch[2];
		for(int i = 0; i < 2; i++)
		{
			GameObject principal = Objeto("PanelMenuPrincipal", o.interfaz[i]);
			BotonesGrid grid = principal.AddComponent<BotonesGrid>();
			foreach(string boton in new string[] { "Play", "Options" })
			{
				UILabel label = Etiqueta("Boton" + boton, principal, boton, o.traducibles);
				grid.botones.Add(label.gameObject.AddComponent<UIAnchor>());
			}
			menu.panelMenuPrincipal[i] = principal;
			menu.panelMenuOpciones[i] = o.menuOpciones.panelOpciones[i];

			GameObject carga = Objeto("PanelLoading", o.interfaz[i]);
			Etiqueta("LabelLoading", carga, "Loading", o.traducibles);
			menu.barraLoading[i] = Objeto("BarraLoading", carga).AddComponent<UIStretch>();
			carga.SetActive(false);
			menu.panelLoading[i] = carga;
		}
		// ToArray takes a copy, so the array Opciones.Construir stored lacks the Play, Options and
		// Loading labels added here; assigning again replaces it with the full list.
		o.diccionario.todosLabels = o.traducibles.ToArray();
	}
}
