/*
 * Exercises the inventory example scene: EquipItems equipping items on start, the random-equip
 * button, swapping between the hand and the slots, and the callback labels. Abrir prepares each
 * test by emptying the hand, loading the scene and waiting for its first frames. Equipment is read
 * through the InvEquipment on "Personaje". Hijos lists the model clones parented under each
 * attachment point.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class InventarioTests
{
	// The example scene that `--escena inventario` loads, after its first frames.
	static string Abrir(Sesion s)
	{
		// mDraggedItem is static and survives scene loads, so it is cleared to start every test
		// with an empty hand.
		UIItemSlot.mDraggedItem = null;
		Application.LoadLevel("Inventario");
		return s.Correr("wait 0.1");
	}

	static InvEquipment Equipo { get { return Sesion.Componente<InvEquipment>("Personaje"); } }

	/// <summary>
	/// Returns the names of the direct children of the named object, in hierarchy order; the array
	/// is empty when nothing is attached.
	/// </summary>
	static string[] Hijos(string punto)
	{
		return GameObject.Find(punto).transform.Cast<Transform>().Select(t => t.name).ToArray();
	}

	[Fact]
	public void AlEmpezar_EquipItemsEquipaLosConocidos_AvisaDelDesconocidoYSeQuita()
	{
		using (var s = new Sesion())
		{
			string salida = Abrir(s);
			// One ID in the scene's EquipItems list, 9, can't be resolved, so a warning is logged.
			// Only the two known items are equipped: a sword in Weapon with a level from 1 to 10,
			// and armor in Body. The component then removes itself.
			Assert.Contains("Warning: Can't resolve the item ID of 9", salida);
			InvGameItem arma = Equipo.GetItem(InvBaseItem.Slot.Weapon);
			Assert.Equal("Espada", arma.baseItem.name);
			Assert.InRange(arma.itemLevel, 1, 10);
			Assert.Equal("Armadura", Equipo.GetItem(InvBaseItem.Slot.Body).baseItem.name);
			Assert.Equal(2, Equipo.equippedItems.Count(i => i != null));
			Assert.Null(GameObject.Find("Personaje").GetComponent<EquipItems>());

			Assert.Equal(new[] { "Espada(Clone)" }, Hijos("PuntoArma"));
			Assert.Equal(new[] { "Armadura(Clone)" }, Hijos("PuntoCuerpo"));
			Assert.Empty(Hijos("PuntoEscudo"));
			// Each equipped model is parented to its attachment point at zero local offset, so its
			// world position equals the point's position.
			Transform clon = GameObject.Find("Espada(Clone)").transform;
			Assert.Equal(Vector3.zero, clon.localPosition);
			Assert.Equal(GameObject.Find("PuntoArma").transform.position, clon.position);

			Assert.Contains("Label LabelEquipo: Weapon " + arma.name + " (nivel " + arma.itemLevel + "), Body ", s.Correr("screen"));
		}
	}

	[Fact]
	public void ClicEnEquipRandomItem_EquipaUnObjetoAlAzarEnSuRanura()
	{
		using (var s = new Sesion())
		{
			Abrir(s);
			// The array is cloned so that the comparison below finds exactly which slot changed;
			// the button must change only one.
			InvGameItem[] antes = (InvGameItem[])Equipo.equippedItems.Clone();
			s.Correr("click BotonAlAzar OnClick");
			int[] cambiadas = Enumerable.Range(0, antes.Length).Where(i => Equipo.equippedItems[i] != antes[i]).ToArray();
			Assert.Single(cambiadas);
			InvGameItem nuevo = Equipo.equippedItems[cambiadas[0]];
			Assert.Contains(nuevo.baseItem, InvDatabase.list[0].items);
			// Slot array indices are one below the Slot enum values: index i holds items whose
			// slot value is i + 1.
			Assert.Equal(cambiadas[0] + 1, (int)nuevo.baseItem.slot);
			Assert.InRange(nuevo.itemLevel, nuevo.baseItem.minItemLevel, nuevo.baseItem.maxItemLevel);
			InvAttachmentPoint punto = Object.FindObjectsOfType<InvAttachmentPoint>().Single(p => p.slot == nuevo.baseItem.slot);
			Assert.Equal(new[] { nuevo.baseItem.name + "(Clone)" }, Hijos(punto.name));
			Assert.Contains("Label LabelEquipo: ", s.Correr("screen"));
		}
	}

	[Fact]
	public void ClicEnLasCasillas_CambiaElObjetoEnLaManoPorElDeLaCasilla()
	{
		using (var s = new Sesion())
		{
			Abrir(s);
			InvGameItem espada = Equipo.GetItem(InvBaseItem.Slot.Weapon);
			UIItemStorage almacen = Sesion.Componente<UIItemStorage>("Almacen");
			InvGameItem hacha = almacen.GetItem(0);

			// Clicking a storage slot with an empty hand picks up its item. The item moves to
			// mDraggedItem, and the empty slot is shown as "-".
			string pantalla = s.Correr("click CasillaAlmacen OnClick", "screen");
			Assert.Same(hacha, UIItemSlot.mDraggedItem);
			Assert.Null(almacen.GetItem(0));
			Assert.Contains("Label LabelMano: Sturdy Hacha (nivel 10)", pantalla);
			Assert.Contains("Label LabelAlmacen: -", pantalla);

			// Clicking the weapon slot with the axe in hand swaps the two items. The axe is
			// equipped, its model replaces the sword's model, and the sword goes into the hand.
			s.Correr("click CasillaArma OnClick");
			Assert.Same(hacha, Equipo.GetItem(InvBaseItem.Slot.Weapon));
			Assert.Same(espada, UIItemSlot.mDraggedItem);
			Assert.Equal(new[] { "Hacha(Clone)" }, Hijos("PuntoArma"));
			Assert.Null(GameObject.Find("Espada(Clone)"));

			// Clicking the now-empty storage slot drops the sword there and empties the hand.
			pantalla = s.Correr("click CasillaAlmacen OnClick", "screen");
			Assert.Same(espada, almacen.GetItem(0));
			Assert.Null(UIItemSlot.mDraggedItem);
			Assert.Contains("Label LabelAlmacen: " + espada.name, pantalla);
			Assert.Contains("Label LabelMano: -", pantalla);
		}
	}

	[Fact]
	public void LosCallbacksDeApp42_GuardanElResultadoYLuegoLaExcepcion()
	{
		using (var s = new Sesion())
		{
			Abrir(s);
			string pantalla = s.Correr("screen");
			// On load, both labels already show this push notification. After the App42 button,
			// both labels show the exception text, and Callback.response holds the same string.
			string notificacion = "PushNotification userName: jugador1, message: Hola, deviceToken: token1, type: ANDROID";
			Assert.Contains("Label LabelCallback: " + notificacion, pantalla);
			Assert.Contains("Label LabelPush: " + notificacion, pantalla);

			pantalla = s.Correr("click App42 OnClick", "screen");
			Assert.Contains("Label LabelCallback: System.Exception: App42: sin conexion", pantalla);
			Assert.Contains("Label LabelPush: System.Exception: App42: sin conexion", pantalla);
			Assert.Equal("System.Exception: App42: sin conexion", Callback.response);
		}
	}

	[Fact]
	public void UnaCasillaDeEquipo_DevuelveElObjetoDeOtraRanura_YEquipItemsSinIdsSoloSeQuita()
	{
		using (var s = new Sesion())
		{
			Abrir(s);
			InvGameItem espada = Equipo.GetItem(InvBaseItem.Slot.Weapon);
			// An escudo item held in the hand and clicked onto the weapon slot is handed back. The
			// sword stays equipped and its model stays attached.
			InvGameItem escudo = new InvGameItem(2, null);
			UIItemSlot.mDraggedItem = escudo;
			s.Correr("click CasillaArma OnClick");
			Assert.Same(escudo, UIItemSlot.mDraggedItem);
			Assert.Same(espada, Equipo.GetItem(InvBaseItem.Slot.Weapon));
			Assert.Equal(new[] { "Espada(Clone)" }, Hijos("PuntoArma"));

			// An EquipItems added to a new object with no item IDs only removes itself after a
			// frame, and it adds no InvEquipment.
			GameObject otro = new GameObject("Otro");
			otro.AddComponent<EquipItems>();
			s.Correr("wait 0.1");
			Assert.Null(otro.GetComponent<EquipItems>());
			Assert.Null(otro.GetComponent<InvEquipment>());
		}
	}
}
