/*
 * A spinning obstacle tagged Muro that reacts to trigger hits. Touching the player, unless
 * invisibility is on, reports a hit; reaching Respawn reports a pass; a missile destroys it with
 * other PasoMuro arguments.
 */
using UnityEngine;

[RequireComponent(typeof(MeshCollider))]
[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(Rigidbody))]

public class Ventilador : MonoBehaviour {
	public Juego _juego;
	public GameObject rootVentilador;
	bool activo = true;
	public float velocidadRot=100;
	public bool esPrimerVentiladorDeDos;
	void Start () {
		_juego = FindObjectOfType(typeof(Juego)) as Juego;
		rootVentilador.transform.Translate(0,5,0);
		
		// Starts at a random angle of 0 to 180 degrees, with a speed within 20 of the set value:
		// 100 gives 80 to 120 degrees per second.
		transform.Rotate(0,0,Random.Range(0,180));
		velocidadRot=Random.Range(velocidadRot-20 ,velocidadRot+20);
		
	}
	
	void Update () {
			transform.Rotate(0,0,Time.deltaTime  * velocidadRot);
	}
	void OnTriggerEnter(Collider col){
		
		if(activo && gameObject.tag=="Muro" &&  col.gameObject.tag=="Player" && !Juego.utilizandoInvisibilidad){
			// Clearing activo stops later contacts during the one-second delay before removal.
			activo=false;
			print("Toco al personaje ");
			_juego.TocoPersonaje();
			Destroy(rootVentilador,1);
			
		}else if(!esPrimerVentiladorDeDos && activo &&  gameObject.tag=="Muro" && col.gameObject.tag =="Respawn"){
			
			_juego.PasoMuro(false,23);
			Destroy(rootVentilador);
			
		}
		if(gameObject.tag =="Muro" && col.gameObject.tag=="Misil"  && activo ){
			
			_juego.PasoMuro(true,40);
			_juego.audio.PlayOneShot(_juego.sonidoExplosion);
			activo =false;
			Destroy(col.gameObject);
			Destroy(rootVentilador);
		}
	}
}
