/*
 * Runs the in-game store. Each purchase button passes one item from menuOpciones.adminItems to
 * ComprarItem, which buys the item's pack when the coin balance covers its price. A purchase adds
 * the pack, subtracts the price from the coin item, saves, plays a sound and shows a message. A
 * shortfall plays another sound and shows a warning that may be translated. The coin label for
 * tipoPanel is refreshed at Start, in Init and after each purchase.
 */
using UnityEngine;

public class PanelTienda : MonoBehaviour {

	public MenuOpciones menuOpciones;

	public AudioClip sonidoTransaccionExitosa;
	
	public AudioClip sonidoTransaccionErronea;

	public CorrecionFuente correcionFuente;

	public VentanaAlerta ventanaEmergente;
	 
	public UILabel [] labelMonedasUsuario;

	public Diccionario diccionario;
	GUIStyle estiloCoins;

	void Start () {
		menuOpciones = GetComponent< MenuOpciones>();
		labelMonedasUsuario[(int)MenuOpciones.tipoPanel].text = menuOpciones.adminItems.itemMoneda.cantidad.ToString();
	}

	public void Init()
	{
		labelMonedasUsuario[(int)MenuOpciones.tipoPanel].text = menuOpciones.adminItems.itemMoneda.cantidad.ToString();
	}

	public void ClicCompraInvisibilidad()
	{
		ComprarItem(menuOpciones.adminItems.itemInvisibilidad );
	}

	public void ClicCompraTiempoLento()
	{

		ComprarItem(menuOpciones.adminItems.itemTiempoLento);
	
	}

	public void ClicCompraRockets()
	{
		ComprarItem(menuOpciones.adminItems.itemCohetes);

	}

	public void ClicCompraVidas()
	{
		ComprarItem(menuOpciones.adminItems.itemVidas);
		
	}


	void ComprarItem(Item itemSeleccionadoCompra)
	{
		// A null item does nothing; the else belongs to the coin check. With 50 coins, a pack
		// priced 50 is bought and one priced 60 is refused.
		if(itemSeleccionadoCompra != null)
		if(menuOpciones.adminItems.itemMoneda.cantidad >= itemSeleccionadoCompra.valorPack)
		{
			menuOpciones.adminItems.AumentarCantItem(itemSeleccionadoCompra.tipoItem, itemSeleccionadoCompra.cantidadItemsPack);

			menuOpciones.adminItems.DisminuirCantItem(menuOpciones.adminItems.itemMoneda.tipoItem,itemSeleccionadoCompra.valorPack);

			// Saved only after both counts change, so stored items and coins stay in step.
			menuOpciones.adminItems.GuardarValorItems();

			audio.clip = sonidoTransaccionExitosa;

			audio.Play();


			int cantidad = itemSeleccionadoCompra.cantidadItemsPack; 

		
			string nombreItem = menuOpciones.adminItems.dictItems[itemSeleccionadoCompra.tipoItem].nombre;
		
			string plural = string.Empty;
			// Every name except "Lifes" gets "powerups" appended: a pack of 3 reads "Added 3",
			// then the name and "powerups".
			if(nombreItem != "Lifes")
				plural ="powerups";
		

			string mensaje = "Added  " + cantidad + " \n" + nombreItem + " "+ plural;

			ventanaEmergente.Init("Store",mensaje,false,gameObject, null, "Cancel");


			labelMonedasUsuario[(int)MenuOpciones.tipoPanel].text = menuOpciones.adminItems.itemMoneda.cantidad.ToString();
		}
		else
		{
			audio.clip = sonidoTransaccionErronea;

			audio.Play();


			string mensaje = "Not enough coins";

			// Language 0 shows the message as written; any other language passes it through
			// Traductor.
			if(menuOpciones.diccionario.idioma != 0)
			{
				mensaje = menuOpciones.diccionario.Traductor(mensaje);
			}
			

			ventanaEmergente.Init("Store",mensaje,false,gameObject, null, "Cancel");


		}



	}
}
