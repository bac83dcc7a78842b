/*
 * When the object tagged Plataforma enters a trigger tagged TrigerInicialCompuerta, the skybox
 * changes and the two gates slide 5 units apart over ten seconds.
 */
using UnityEngine;

public class TriggerCambioSkybox : MonoBehaviour 
{
	//Variables
	public Juego juego;
	public GameObject Compuerta1;
	public GameObject Compuerta2;
	
	void OnTriggerEnter(Collider collision)
	{
		if(gameObject.tag == "TrigerInicialCompuerta" && collision.gameObject.tag == "Plataforma")
		{
			juego.CambiarSkybox();
			
			iTween.MoveAdd(Compuerta1,new Vector3(-5f,0,0),10.0f);
	    	iTween.MoveAdd(Compuerta2,new Vector3(5f,0,0),10.0f);
		}
	}
}
