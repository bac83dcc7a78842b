using System;
using System.Linq;
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp.pushNotification;
using AssemblyCSharp;
using static Fabrica;

/// <summary>
/// La escena de ejemplo del inventario (opcion --escena inventario): una base de datos de objetos,
/// un personaje que se equipa al empezar, con un punto de enganche por ranura, un boton que equipa
/// un objeto al azar, una casilla de equipo y una de almacen, y las respuestas de App42. Las
/// etiquetas muestran lo que hay en cada lugar, para verlo con `screen`.
/// </summary>
public static class EscenaInventario
{
	public static void Construir()
	{
		InvDatabase baseDatos = Objeto("BaseDatos").AddComponent<InvDatabase>();
		baseDatos.items.Add(Item(1, "Espada", InvBaseItem.Slot.Weapon, 1, 10));
		baseDatos.items.Add(Item(2, "Escudo", InvBaseItem.Slot.Shield, 5, 15));
		baseDatos.items.Add(Item(3, "Armadura", InvBaseItem.Slot.Body, 10, 20));
		baseDatos.items.Add(Item(4, "Botas", InvBaseItem.Slot.Boots, 1, 5));
		baseDatos.items.Add(Item(5, "Hacha", InvBaseItem.Slot.Weapon, 8, 12));

		GameObject personaje = Objeto("Personaje");
		InvEquipment equipo = personaje.AddComponent<InvEquipment>();
		Punto("PuntoArma", personaje, InvBaseItem.Slot.Weapon);
		Punto("PuntoEscudo", personaje, InvBaseItem.Slot.Shield);
		Punto("PuntoCuerpo", personaje, InvBaseItem.Slot.Body);
		Punto("PuntoBotas", personaje, InvBaseItem.Slot.Boots);
		// El 9 no esta en la base de datos: se avisa y se salta.
		personaje.AddComponent<EquipItems>().itemIDs = new int[] { 1, 9, 3 };

		Objeto("BotonAlAzar").AddComponent<EquipRandomItem>().equipment = equipo;
		UIEquipmentSlot casillaArma = Objeto("CasillaArma").AddComponent<UIEquipmentSlot>();
		casillaArma.equipment = equipo;
		casillaArma.slot = InvBaseItem.Slot.Weapon;
		GameObject objetoAlmacen = Objeto("Almacen");
		UIItemStorage almacen = objetoAlmacen.AddComponent<UIItemStorage>();
		almacen.maxItemCount = 1;
		almacen.Replace(0, new InvGameItem(5, baseDatos.items[4]) { itemLevel = 10 });
		Objeto("CasillaAlmacen", objetoAlmacen).AddComponent<UIStorageSlot>().storage = almacen;

		VistaInventario vista = Objeto("VistaInventario").AddComponent<VistaInventario>();
		vista.equipo = equipo;
		vista.almacen = almacen;
		vista.etiquetaEquipo = Etiqueta("LabelEquipo", vista.gameObject, "");
		vista.etiquetaAlmacen = Etiqueta("LabelAlmacen", vista.gameObject, "");
		vista.etiquetaMano = Etiqueta("LabelMano", vista.gameObject, "");

		RespuestasApp42 app42 = Objeto("App42").AddComponent<RespuestasApp42>();
		app42.etiquetaCallback = Etiqueta("LabelCallback", app42.gameObject, "");
		app42.etiquetaPush = Etiqueta("LabelPush", app42.gameObject, "");
	}

	static InvBaseItem Item(int id, string nombre, InvBaseItem.Slot ranura, int nivelMinimo, int nivelMaximo)
	{
		return new InvBaseItem { id16 = id, name = nombre, slot = ranura, minItemLevel = nivelMinimo, maxItemLevel = nivelMaximo, attachment = Prefab(nombre) };
	}

	static void Punto(string nombre, GameObject personaje, InvBaseItem.Slot ranura)
	{
		Objeto(nombre, personaje, new Vector3(0, 1, 0)).AddComponent<InvAttachmentPoint>().slot = ranura;
	}
}

/// <summary>Escribe en sus etiquetas lo que tiene cada ranura del equipo, el almacen y la mano.</summary>
public class VistaInventario : MonoBehaviour
{
	public InvEquipment equipo;
	public UIItemStorage almacen;
	public UILabel etiquetaEquipo;
	public UILabel etiquetaAlmacen;
	public UILabel etiquetaMano;

	void Update()
	{
		InvGameItem[] equipados = equipo.equippedItems ?? new InvGameItem[0];
		etiquetaEquipo.text = string.Join(", ", equipados.Where(i => i != null).Select(i => i.baseItem.slot + " " + Texto(i)));
		etiquetaAlmacen.text = string.Join(", ", almacen.items.Select(Texto));
		etiquetaMano.text = Texto(UIItemSlot.mDraggedItem);
	}

	static string Texto(InvGameItem item)
	{
		return item == null ? "-" : item.name + " (nivel " + item.itemLevel + ")";
	}
}

/// <summary>
/// Entrega a un Callback y a un PushNotificationResponse lo que el SDK de App42 les entregaria: al
/// empezar, la notificacion enviada; con un clic, una excepcion. Las etiquetas muestran lo que guardan.
/// </summary>
public class RespuestasApp42 : MonoBehaviour
{
	public UILabel etiquetaCallback;
	public UILabel etiquetaPush;
	Callback callback = new Callback();
	PushNotificationResponse push = new PushNotificationResponse();

	void Start()
	{
		PushNotification notificacion = new PushNotification { userName = "jugador1", message = "Hola", deviceToken = "token1", type = "ANDROID" };
		callback.OnSuccess(notificacion);
		push.OnSuccess(notificacion);
		Mostrar();
	}

	void OnClick()
	{
		Exception error = new Exception("App42: sin conexion");
		callback.OnException(error);
		push.OnException(error);
		Mostrar();
	}

	void Mostrar()
	{
		etiquetaCallback.text = Callback.response;
		etiquetaPush.text = push.getResult();
	}
}
