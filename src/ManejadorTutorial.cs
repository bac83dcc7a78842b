/*
 * Spawns tutorial objects after a delay, configures their Tutorial component with the exercise
 * data and the shared start and end points, and keeps them in a list so they can be destroyed
 * together or one by one. It also plays the slide and validation sounds and pauses or resumes the
 * most recent tutorial.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ManejadorTutorial : MonoBehaviour {
	public Tutorial referenciaTutorial;
	public Jugador jugador;
	public GameObject[] prefabsTutorial;
	public GameObject prefabInstanciado;
	public enum TipoTutorial{
		Nulo,
		MoverBrazoDer,
		MoverBrazoIzq,
		MoverPiernaDer,
		MoverPiernaIzq,
		Saltar,
		Bajar,
		Levantar,
		MoverDerecha,
		MoverIzquierda,
		GirarDerecha,
		GirarIzquierda
	}
	public BaseJugador baseJugador;
	public Juego juego;
	public TipoTutorial tipoTutorial;

	public List<GameObject> tutoriales = new List<GameObject>();

	/// <summary>
	/// Returns at once; the tutorial appears only after the coroutine's delay has passed.
	/// </summary>
	public void LanzarTutorial(TipoTutorial tipo, int numeroEjercicio, int numeroRepeticiones, bool consecutivo=false, float delay=0){
		StartCoroutine(_LanzarTutorial(tipo, numeroEjercicio,  numeroRepeticiones,  consecutivo,  delay));
	}

	IEnumerator _LanzarTutorial(TipoTutorial tipo, int numeroEjercicio, int numeroRepeticiones, bool consecutivo=false, float delay=0){
		yield return new WaitForSeconds(delay);
		// Always instantiates the first prefab, whatever the type; the type is only passed on to
		// the Tutorial component.
		prefabInstanciado = (GameObject)Instantiate(prefabsTutorial[0],
		                                            jugador.transform.position,jugador.transform.rotation);
		tutoriales.Add(prefabInstanciado);
		// Placed at the player's pose and parented to the player's parent.
		prefabInstanciado.transform.parent = jugador.transform.parent;
		referenciaTutorial = prefabInstanciado.GetComponent<Tutorial>();
		referenciaTutorial.tipoTutorial = tipo;
		referenciaTutorial.mostrarSgteTutorial = consecutivo;
		referenciaTutorial.numeroRepeticiones = numeroRepeticiones;	
		referenciaTutorial.manejadorTutorial = this;
		referenciaTutorial.numeroEjercicio = numeroEjercicio;
		referenciaTutorial.posFinal = posFinal;
		referenciaTutorial.posInicial = posInicial;
	}

	public AudioClip sonidoDeslizar;
	public AudioClip sonidoValidar;
	public Transform posInicial;
	public Transform posFinal;
	/// <summary>
	/// Both sound methods skip the clip while the audio source is already playing, so overlapping
	/// requests are dropped.
	/// </summary>
	public void SonidoCompletoEjercicio(){
		if(audio.isPlaying == false){
			audio.PlayOneShot(sonidoValidar);
		}
	}
	public void SonidoDeslizar(){
		if(audio.isPlaying == false){
			audio.PlayOneShot(sonidoDeslizar);
		}
	}

	public void DestuirTutoriales(){
		foreach (GameObject tutorial in tutoriales) {
			Destroy(tutorial);
		}
		tutoriales.Clear();
	}

	public void DestuirTutorial(GameObject tutorial){
		tutoriales.Remove(tutorial);
		Destroy(tutorial);
	}
	
	/// <summary>
	/// Affects only the most recently launched tutorial: true hides it, false shows it again and
	/// restarts it through RealizarTutorial.
	/// </summary>
	public void PausarTutorial(bool activo){
		if(referenciaTutorial != null){
			if(activo == true){
				referenciaTutorial.gameObject.SetActive(false);
			}else{
				referenciaTutorial.gameObject.SetActive(true);
				referenciaTutorial.RealizarTutorial();
			}
		}
	}

	
}
