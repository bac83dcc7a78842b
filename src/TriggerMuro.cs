/*
 * Routes the collisions of a wall piece to its Muro row. A missile dissolves the row, and one
 * second later the piece calls TocoFinalCarrera; the player touching it reports a hit; Respawn, or
 * the player on a Golpe piece, reports the end of the run. muroActivo is static, so every
 * TriggerMuro shares it.
 */
using UnityEngine;
using System.Collections;

public class TriggerMuro : MonoBehaviour 
{
	//Variables
	public Muro muro;
	private Vector3 _posInicio;
	public GameObject prefab;
	private Renderer[]RendererObjetos;	
	public static bool colisionandoPersonaje;
	/// <summary>
	/// Once a missile or a player hit clears it, both of those branches stay blocked in every wall
	/// until EliminarObjeto or any instance's Start sets it again.
	/// </summary>
	public static bool muroActivo = true;
	public GameObject borde;
		
	void Start()
	{
		muroActivo = true;
	}
	
	//Construccion
	public void Inicializar(Transform jugador, Muro filaMuros, GameObject prefabMuro, Transform padre)
	{	
		prefab = prefabMuro;
		muro = filaMuros;
		transform.parent = padre;
	}
	
	public void OnTriggerEnter(Collider colision)
	{
		//Comprobamos si ha sido colisionado por un misil
		if(gameObject.tag == "Muro" && colision.gameObject.tag == "Misil" && muroActivo)
		{
			muro._juego.audio.PlayOneShot(muro._juego.sonidoExplosion);
			
            muroActivo = false;
			//Efecto de choque
			Destroy(colision.gameObject);
					
			//Animación de destrucción
			GameObject efectoMuroDestruido;
			efectoMuroDestruido = (GameObject)Instantiate(muro._juego.prefabExplosion2,colision.transform.position,colision.transform.rotation);
			if (efectoMuroDestruido) Destroy(efectoMuroDestruido,1.0f);
			
			RendererObjetos = muro.GetComponentsInChildren<Renderer>();
			
			foreach(Renderer renderer in RendererObjetos)
			{
				// Every renderer under the row gets the dissolve material before DisolverMuro runs
				// on it.
				renderer.material = muro._juego.materialDisolver;	
			}
			muro.GetComponent<DisolverMuro>().Disolver();
			
			StartCoroutine(EliminarObjeto());
		}
		
		if(gameObject.tag == "Muro" && colision.gameObject.tag == "Player" && muroActivo && !Juego.utilizandoInvisibilidad)
		{
			muroActivo = false;
			muro.TocoPersonaje();
		}
		
		if(gameObject.tag == "Muro" && colision.gameObject.tag == "Respawn")
		{
			if(BaseJugador.colisionandoBase)
			{
				BaseJugador.colisionandoBase = false;	
			}
	
		    muro.TocoFinalCarrera(false,23);
	    }
		
		if(gameObject.tag == "Golpe" && colision.gameObject.tag == "Player")
		{
		    muro.TocoFinalCarrera(false,23);
	    }
	}
	
	IEnumerator EliminarObjeto()
	{
		//Esperar 1 segundo
		yield return new WaitForSeconds(1f);

        muroActivo = true;
		muro.TocoFinalCarrera(false,40);
	}
}
