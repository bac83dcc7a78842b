/*
 * Moves a saw and its support back and forth between two fixed points, spinning it one way on each
 * leg. Start fixes the end points, Update sets the position each frame, and the trigger reports a
 * player hit, a Respawn contact or a missile hit to Juego and destroys the saw's root.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(AudioSource))]

public class Sierra : MonoBehaviour
{
	private Vector3 puntoIzq;
	private Vector3 puntoDer;
	public Transform modeloSierra;
	public Juego _juego;
	private Vector3 _direccion;
	public Transform rootSierra;
	public Transform soporteSierra;
	public bool esPrimerSierraDeDos;
	
	private float anteriorT;
	private float sentidoGiro = -1;
	
	public float velocidad = 20f;
	public float velRot = 40f;
	public bool activo = true;
	public float distanciaSierraNormal = 10f;
	public float distanciaSierraDoble = 15f;
		
	void Start()
	{
		transform.parent.Translate(0,2.6f,0);
		// The first saw of a pair uses distanciaSierraDoble, so with the defaults its span grows
		// from 20 to 30 units.
		if(esPrimerSierraDeDos) distanciaSierraNormal = distanciaSierraDoble;
		// End points are world positions fixed once here, on either side of the model along its
		// local right axis, so later moves of the model do not shift them.
		puntoIzq = modeloSierra.transform.TransformPoint(Vector3.right * distanciaSierraNormal);
		puntoDer = modeloSierra.transform.TransformPoint(Vector3.right * -distanciaSierraNormal);
		_juego = FindObjectOfType(typeof(Juego)) as Juego;
		
		_direccion = (puntoDer - puntoIzq).normalized;
	}
	
	void Update ()
	{
		// t runs from 0 to the span and back; at velocidad 20 over a 20-unit span, one leg takes
		// one second.
		float t = Mathf.PingPong(Time.time * velocidad, (puntoDer - puntoIzq).magnitude);
		
		
		if(anteriorT < t)
		{
			sentidoGiro = 1;
		}
		else
		{
			sentidoGiro = -1;
		}
		
		modeloSierra.Rotate(0,0,Time.deltaTime * velRot * sentidoGiro);
		modeloSierra.transform.position = puntoIzq + (_direccion * t);
		
		soporteSierra.transform.position = puntoIzq + (_direccion * t);
		
		anteriorT = t;
	}
	
	void OnTriggerEnter(Collider col)
	{
		if(activo && gameObject.tag == "Muro" && col.gameObject.tag == "Player" && !Juego.utilizandoInvisibilidad)
		{
			activo = false;
			_juego.TocoPersonaje();
			Destroy(rootSierra.gameObject);
		}
		else if(!esPrimerSierraDeDos && activo && gameObject.tag == "Muro" && col.gameObject.tag == "Respawn")
		{
			// This branch leaves activo set and is skipped by the first saw of a pair.
			_juego.PasoMuro(false,23);
			Destroy(rootSierra.gameObject);
		}
		else if(gameObject.tag == "Muro" && col.gameObject.tag == "Misil"  && activo)
		{
			_juego.PasoMuro(true,40);
            _juego.audio.PlayOneShot(_juego.sonidoExplosion);
			activo = false;
			Destroy(col.gameObject);
			Destroy(rootSierra.gameObject);
		}
	}
}
