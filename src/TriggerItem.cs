using UnityEngine;
using System.Collections;

public class TriggerItem : MonoBehaviour 
{
	//Variables
	private GUITexture texturaHUD;
	
	public Juego juego;
	public Item.TipoItem tipo;
	
	//Posiciones y Rects
	private Rect posCoinsHud;

	void Start()
	{
		// Default target is a 50-pixel square at the bottom-right; screen origin is bottom-left.
		posCoinsHud = new Rect((Screen.width-50),(Screen.height)-50,50,50);
	}

	/// <summary>
	/// Animaciones de los items
	/// </summary>
	IEnumerator RealizarAnimacionItem()
	{
		//Esperar 1 milisegundo
		yield return new WaitForSeconds(0.001f);
		
		//Obtener origen de la transformación
		Vector3 posicion3DHud = Camera.main.ScreenToWorldPoint(new Vector3(posCoinsHud.x,posCoinsHud.y,(Camera.main.transform.position-juego.jugadorActual.transform.position).magnitude));
		
		//Mover la moneda al HUD de CoinsInMySack
		iTween.MoveUpdate(gameObject,iTween.Hash("position",posicion3DHud,"time",2f,"oncomplete","DestruirItem"));
		
		//Comprobamos si hemos llegado al punto destino indicado
		if((transform.position - posicion3DHud).magnitude < 0.8)
		{
			// Closer than 0.8 units counts as arrival; until then the coroutine restarts after
			// each short wait and re-aims at the HUD point.
			DestruirItem();
		}
		
		//Llamamos la función de nuevo
		StartCoroutine(RealizarAnimacionItem());
	}
	

	private void DestruirItem()
	{
		Destroy(gameObject);
	}
	
	
	public void AnimarItem(UISprite _posicionTextura)
	{	
		// Without a player there is no camera depth to aim at, so nothing animates.
		if(juego.jugadorActual == null) return;
		StartCoroutine(RealizarAnimacionItem());
		// Parented to the player so the item keeps pace while it flies to the HUD.
		transform.parent = juego.referenciasJugador.jugador.transform;
	}
	
	//------------------------------------------------------	
	public void OnTriggerEnter(Collider collision)
	{
		//Comprobamos el tipo de item alcanzado
		if(gameObject.tag == "TiempoLento")
		{
			// Each item type flies to its own screen corner; this is set before CogerItem is told
			// about the pickup.
			posCoinsHud = new Rect(0f,Screen.height,50f,50f);
			juego.CogerItem(tipo,gameObject);
		}
		if(gameObject.tag == "Invisibilidad")
		{
			posCoinsHud = new Rect(0f,Screen.height,50f,50f);
			juego.CogerItem(tipo,gameObject);
		}
		if(gameObject.tag == "Cohete")
		{
			posCoinsHud = new Rect(0f,Screen.height/2,50f,50f);
			juego.CogerItem(tipo,gameObject);
		}
		if(gameObject.tag == "Vida")
		{
			posCoinsHud = new Rect((Screen.width-50),Screen.height,50f,50f);
			juego.CogerItem(tipo,gameObject);
		}
		if(gameObject.tag == "Moneda")
		{
			posCoinsHud = new Rect((Screen.width-50),(Screen.height)-50,50,50);
			juego.CogerItem(tipo,gameObject);
		}
		
		//Desactivamos el collider del item
		gameObject.collider.enabled = false;
	}	
}
