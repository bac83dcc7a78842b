/*
 * Runs one step of a movement tutorial: a hint object with a trail slides from posInicial to
 * posFinal to show the move, while the player is checked each frame for doing it. A limb step
 * passes when the limb's IK goal comes within 0.2 units of a target point; a body step passes when
 * the player or its base reaches a given state. Success stores a per-level flag in PlayerPrefs. It
 * then either ends through manejadorTutorial or, when mostrarSgteTutorial is set, spawns the next
 * step and destroys this one. Steps run in a fixed chain from the right arm to turning left.
 */
using UnityEngine;
using System.Collections;

public class Tutorial : MonoBehaviour {

	public ManejadorTutorial manejadorTutorial;
	public  ManejadorTutorial.TipoTutorial tipoTutorial;
	public  ManejadorTutorial.TipoTutorial tipoTutorialNuevo;
	
	public   int numeroEjercicio;	
	public   int numeroRepeticiones;
	/// <summary>
	/// Counts the demonstrations played; RealizarTutorial compares it with numeroRepeticiones.
	/// </summary>
	private int contadorRepeticiones;
	private int nuevoNumeroEjercicio;
	public bool mostrarSgteTutorial;
	bool activarVerificacion;
	/// <summary>
	/// Set on success; it stops the further repeats that RepetirTutorial schedules.
	/// </summary>
	bool ejercicioValidado;
	/// <summary>
	/// Stays false until PosicionarPuntosTrail has placed the points; it gates the tween in Update
	/// and both sounds.
	/// </summary>
	bool mostrarTutorial;
	GUITexture guiBtnMoverIzq,guiBtnMoverDer;
	public Vector3[] posicionFinal;
	int tamanoCollider ;
	
	float tiempoTween =1.5f;
	public Transform posInicial,posFinal;
	void Start () {
		
		// The hint stays hidden until the exercise is known to be undone.
		renderer.enabled=false;
		mostrarTutorial =false;
		
		// Seeds the chain state from this step so InstanciarSgteTutorial advances from the
		// current type and exercise number, also when the move is already done here.
		tipoTutorialNuevo =tipoTutorial;
		nuevoNumeroEjercicio = numeroEjercicio;
		
		// When the move is already done, VerificarEjercicio has already run
		// TerminoRealizarTutorial. mostrarTutorial is still false at that point, so no completion
		// sound plays.
		if(!VerificarEjercicio())
		{
			GetComponent<MeshRenderer>().enabled=true;
			GetComponent<TrailRenderer>().enabled=true;
			
			PosicionarPuntosTrail();
			
			RealizarTutorial();
		}else{
			if(mostrarSgteTutorial){
				manejadorTutorial.DestuirTutorial(gameObject);
			}
		}
		
	}
	
	void PosicionarPuntosTrail(){
		
		// Indices 0 to 3 of listaExtremidades are read as right arm, left arm, right leg and left
		// leg, here and in VerificarEjercicio.
		Extremidad brazoDer=manejadorTutorial.jugador.ikFrontal.listaExtremidades[0];
		Extremidad brazoIzq=manejadorTutorial.jugador.ikFrontal.listaExtremidades[1];
		
		Extremidad piernaDer=manejadorTutorial.jugador.ikFrontal.listaExtremidades[2];
		Extremidad piernaIzq=manejadorTutorial.jugador.ikFrontal.listaExtremidades[3];
		
		switch(tipoTutorial){
			case ManejadorTutorial.TipoTutorial.MoverBrazoDer:
			
				// Limb steps slide from the limb's IK goal bone to the target point with index
				// numeroEjercicio.
				posInicial.position=brazoDer.ikGoal.hueso.position;
				posFinal.position=brazoDer.colliderPuntos[numeroEjercicio].position;
				
			break;
			case ManejadorTutorial.TipoTutorial.MoverBrazoIzq:
				
				posInicial.position=brazoIzq.ikGoal.hueso.position;
				posFinal.position=brazoIzq.colliderPuntos[numeroEjercicio].position;
				
			break;
			case ManejadorTutorial.TipoTutorial.MoverPiernaDer:
				
				posInicial.position=piernaDer.ikGoal.hueso.position;
				posFinal.position=piernaDer.colliderPuntos[numeroEjercicio].position;
				
			break;
			case ManejadorTutorial.TipoTutorial.MoverPiernaIzq:
				
				posInicial.position=piernaIzq.ikGoal.hueso.position;
				posFinal.position=piernaIzq.colliderPuntos[numeroEjercicio].position;
				
			break;
			
			case ManejadorTutorial.TipoTutorial.Saltar:
				
				posInicial.position=manejadorTutorial.jugador.ikFrontal.huesoReferencia.position;
				// This Translate uses posInicial's own axes, while the upward offset below is in
				// world space.
				posInicial.Translate(-Vector3.right * 0.5f);
				posFinal.position=posInicial.position + new Vector3(0,1,0);
				numeroEjercicio=0;
				
				
			break;
			case ManejadorTutorial.TipoTutorial.Bajar:
				
				posInicial.position=manejadorTutorial.jugador.ikFrontal.huesoReferencia.position;
				posFinal.position=posInicial.position + new Vector3(0,-1,0);				
				numeroEjercicio=0;
				
				
			break;
			
			case ManejadorTutorial.TipoTutorial.Levantar:
				
				posInicial.position=manejadorTutorial.jugador.ikFrontal.huesoReferencia.position;
				posFinal.position=posInicial.position + new Vector3(0,1,0);				
				numeroEjercicio=0;
				
				
			break;
			case ManejadorTutorial.TipoTutorial.MoverDerecha:
				
				posInicial.position=manejadorTutorial.jugador.ikFrontal.huesoReferencia.position + new Vector3(0,-1.5f,0);
				posFinal.transform.position=posInicial.transform.position;				
				// Translate moves along posFinal's own back axis, so the 1.5-unit offset follows
				// that object's rotation.
				posFinal.transform.Translate(Vector3.back*1.5f);
				numeroEjercicio=0;
				
				
			break;
			case ManejadorTutorial.TipoTutorial.MoverIzquierda:
				
				posInicial.position=manejadorTutorial.jugador.ikFrontal.huesoReferencia.position + new Vector3(0,-1.5f,0);
		
				posFinal.transform.position=posInicial.transform.position;				
				posFinal.transform.Translate(Vector3.forward*1.5f);
				numeroEjercicio=0;
				
				
			break;
			
			case ManejadorTutorial.TipoTutorial.GirarDerecha:
				
				posInicial.position=manejadorTutorial.jugador.ikFrontal.huesoReferencia.position;
				posFinal.transform.position=posInicial.transform.position;				
				posFinal.transform.Translate(Vector3.back*1.5f);
				
				
			break;
			case ManejadorTutorial.TipoTutorial.GirarIzquierda:
				
				posInicial.position=manejadorTutorial.jugador.ikFrontal.huesoReferencia.position;
				
				posFinal.transform.position=posInicial.transform.position;
				
				posFinal.transform.Translate(Vector3.forward*1.5f);
				
				
			break;
		}
		
		// Together these flags start the per-frame check and the tween in Update.
		mostrarTutorial=true;
		activarVerificacion=true;
	}
	/// <summary>
	/// Waits half a second, then places the points again from the player's current pose.
	/// </summary>
	IEnumerator ValidarPosicionamientoPersonaje(){
		yield return new WaitForSeconds(0.5f);
		
		PosicionarPuntosTrail();
		
	}
	void Update () {
		
		if(activarVerificacion){
			
			VerificarEjercicio();
			
		}
		
		if(mostrarTutorial){
			// MoveUpdate eases the object toward posFinal over 1.5 s each frame; when
			// RealizarTutorial snaps it back to posInicial, the slide restarts.
			iTween.MoveUpdate(gameObject,iTween.Hash("position",posFinal.position,"time",tiempoTween));
		}
	}
					
	void TerminoRealizarTutorial(){
		
		// The key joins the text with the current level number: level 3 writes tutorialRealizado3
		// = 1.
		PlayerPrefs.SetInt("tutorialRealizado"+manejadorTutorial.juego.numNivelActual,1);
		
		if(mostrarTutorial)
			manejadorTutorial.SonidoCompletoEjercicio();
			
		if(mostrarSgteTutorial){
        	InstanciarSgteTutorial();
		}else{
			manejadorTutorial.DestuirTutorial(gameObject);
		}
	}
	/// <summary>
	/// Returns true and finishes the step as soon as the move is seen; a type with no branch
	/// returns false.
	/// </summary>
	public bool VerificarEjercicio(){
	
		Extremidad brazoDer=manejadorTutorial.jugador.ikFrontal.listaExtremidades[0];
		Extremidad brazoIzq=manejadorTutorial.jugador.ikFrontal.listaExtremidades[1];
		
		Extremidad piernaDer=manejadorTutorial.jugador.ikFrontal.listaExtremidades[2];
		Extremidad piernaIzq=manejadorTutorial.jugador.ikFrontal.listaExtremidades[3];
		
		if( tipoTutorial ==ManejadorTutorial.TipoTutorial.Levantar){
		
			if(manejadorTutorial.jugador.estadoJugador == Jugador.EstadoJugador.Frente){
				ejercicioValidado =true;
				TerminoRealizarTutorial();
				return true;
			}else{
				return false;
			}
			
		}else if(tipoTutorial ==ManejadorTutorial.TipoTutorial.GirarDerecha){
		
			if(manejadorTutorial.jugador.estadoJugador == Jugador.EstadoJugador.DobladoDer){
				ejercicioValidado =true;
				TerminoRealizarTutorial();
				return true;
			}else{
				return false;
			}
			
		}else  if(tipoTutorial ==ManejadorTutorial.TipoTutorial.GirarIzquierda){
		
			if(manejadorTutorial.jugador.estadoJugador == Jugador.EstadoJugador.DobladoIzq){
				ejercicioValidado =true;
				TerminoRealizarTutorial();
				return true;
			}else{
				return false;
			}
			
		}else  if(tipoTutorial ==ManejadorTutorial.TipoTutorial.MoverIzquierda){
		
			if(manejadorTutorial.baseJugador.posicionBase == BaseJugador.PosicionBase.Izquierda){
				ejercicioValidado =true;
				TerminoRealizarTutorial();
				return true;
			}else{
				return false;
			}
			
		}else  if(tipoTutorial ==ManejadorTutorial.TipoTutorial.MoverDerecha){
		
			if(manejadorTutorial.baseJugador.posicionBase == BaseJugador.PosicionBase.Derecha){
				ejercicioValidado =true;
				TerminoRealizarTutorial();
				return true;
			}else{
				return false;
			}
			
		}else if( tipoTutorial ==ManejadorTutorial.TipoTutorial.Bajar){
		
			if(manejadorTutorial.jugador.estadoJugador == Jugador.EstadoJugador.Abajo){
				ejercicioValidado =true;
				TerminoRealizarTutorial();
				return true;
			}else{
				
				return false;
			}
			
		}else if( tipoTutorial ==ManejadorTutorial.TipoTutorial.Saltar){
		
			if(manejadorTutorial.jugador.estadoJugador == Jugador.EstadoJugador.Salto){
				ejercicioValidado =true;
				TerminoRealizarTutorial();
				return true;
			}else{
				return false;
			}
			
		}else  if(tipoTutorial ==ManejadorTutorial.TipoTutorial.MoverPiernaDer){
		
			// 0.2 units is the pass distance: a leg goal 0.15 from the point passes, while 0.25
			// does not.
			if(Vector3.Distance(piernaDer.ikGoal.hueso.position,piernaDer.colliderPuntos[numeroEjercicio].position) < 0.2f){
				ejercicioValidado =true;
				TerminoRealizarTutorial();
				return true;
			}else{
				return false;
			}
		}else if(tipoTutorial ==ManejadorTutorial.TipoTutorial.MoverPiernaIzq){
		
			if(Vector3.Distance(piernaIzq.ikGoal.hueso.position,piernaIzq.colliderPuntos[numeroEjercicio].position) < 0.2f){
				ejercicioValidado =true;
				TerminoRealizarTutorial();
				return true;
			}else{
				return false;
			}
		}else  if(tipoTutorial == ManejadorTutorial.TipoTutorial.MoverBrazoDer){

			if(Vector3.Distance(brazoDer.ikGoal.hueso.position,brazoDer.colliderPuntos[numeroEjercicio].position) < 0.2f){
				ejercicioValidado =true;
				TerminoRealizarTutorial();
				return true;
			}else{
				return false;
			}
		}else  if(tipoTutorial == ManejadorTutorial.TipoTutorial.MoverBrazoIzq){

			if(Vector3.Distance(brazoIzq.ikGoal.hueso.position,brazoIzq.colliderPuntos[numeroEjercicio].position) < 0.2f){
				ejercicioValidado =true;
				TerminoRealizarTutorial();
				return true;
			}else{
				return false;
			}
		}
		
		return false;	
		
	}
	public void RealizarTutorial(){
		if(mostrarTutorial)
			manejadorTutorial.SonidoDeslizar();
		
		transform.position=posInicial.position;			
		
		// With numeroRepeticiones 3, calls one and two schedule another slide two seconds later,
		// and the third schedules destruction. With 1 or less, the first call goes straight to
		// destruction.
		contadorRepeticiones++;
		if(contadorRepeticiones < numeroRepeticiones){
			StartCoroutine(RepetirTutorial());
		}else{	
			StartCoroutine(DeshabilitarRenderTutorial());
		}
	}
	
	IEnumerator RepetirTutorial(){
		yield return new WaitForSeconds(2.0f);
		
		// Ends the loop once the player has done the move.
		if(!ejercicioValidado)
			RealizarTutorial();
	}
	IEnumerator DeshabilitarRenderTutorial(){
		// The delay lets the last slide play before the object is removed.
		yield return new WaitForSeconds(1.5f);
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Only the block for this step's own tipoTutorial can fire, since each test reads that
	/// unchanged field. Arm steps run exercises 0 to 3, leg steps 0 to 2, and the others one each.
	/// For example, MoverBrazoDer at exercise 3 becomes 4, which is above 3, so the next step is
	/// MoverBrazoIzq exercise 0. At exercise 1 it stays MoverBrazoDer, now with exercise 2.
	/// </summary>
	public void InstanciarSgteTutorial(){
		nuevoNumeroEjercicio++;
		
		if(tipoTutorial == ManejadorTutorial.TipoTutorial.MoverBrazoDer && nuevoNumeroEjercicio >3) { 
			nuevoNumeroEjercicio =0;
			tipoTutorialNuevo = ManejadorTutorial.TipoTutorial.MoverBrazoIzq;
		}
		
		if(tipoTutorial == ManejadorTutorial.TipoTutorial.MoverBrazoIzq && nuevoNumeroEjercicio >3) { 
			nuevoNumeroEjercicio =0;
			tipoTutorialNuevo =ManejadorTutorial.TipoTutorial.MoverPiernaDer;
		}
		
		if(tipoTutorial == ManejadorTutorial.TipoTutorial.MoverPiernaDer && nuevoNumeroEjercicio >2){ 
			nuevoNumeroEjercicio =0;
			tipoTutorialNuevo =ManejadorTutorial.TipoTutorial.MoverPiernaIzq;
		}
		
		if(tipoTutorial == ManejadorTutorial.TipoTutorial.MoverPiernaIzq && nuevoNumeroEjercicio >2) { 
			nuevoNumeroEjercicio =0;
			tipoTutorialNuevo =ManejadorTutorial.TipoTutorial.Saltar;
		}
		
		if(tipoTutorial == ManejadorTutorial.TipoTutorial.Saltar && nuevoNumeroEjercicio >0) { 
			nuevoNumeroEjercicio =0;
			tipoTutorialNuevo =ManejadorTutorial.TipoTutorial.Bajar;
		}
		
		if(tipoTutorial == ManejadorTutorial.TipoTutorial.Bajar && nuevoNumeroEjercicio >0) { 
			nuevoNumeroEjercicio =0;
			tipoTutorialNuevo =ManejadorTutorial.TipoTutorial.Levantar;
		}
		
		if(tipoTutorial == ManejadorTutorial.TipoTutorial.Levantar && nuevoNumeroEjercicio >0) { 
			nuevoNumeroEjercicio =0;
			tipoTutorialNuevo =ManejadorTutorial.TipoTutorial.MoverDerecha;
		}
		
		
		if(tipoTutorial == ManejadorTutorial.TipoTutorial.MoverDerecha && nuevoNumeroEjercicio >0) { 
			nuevoNumeroEjercicio =0;
			tipoTutorialNuevo =ManejadorTutorial.TipoTutorial.MoverIzquierda;
		}
		if(tipoTutorial == ManejadorTutorial.TipoTutorial.MoverIzquierda && nuevoNumeroEjercicio >0) { 
			nuevoNumeroEjercicio =0;
			tipoTutorialNuevo =ManejadorTutorial.TipoTutorial.GirarDerecha;
		}
		
		
		if(tipoTutorial == ManejadorTutorial.TipoTutorial.GirarDerecha && nuevoNumeroEjercicio >0) { 
			nuevoNumeroEjercicio =0;
			tipoTutorialNuevo =ManejadorTutorial.TipoTutorial.GirarIzquierda;
		}
		// GirarIzquierda is last: the chain ends here and no further step is launched.
		if(tipoTutorial == ManejadorTutorial.TipoTutorial.GirarIzquierda && nuevoNumeroEjercicio >0) { 
			nuevoNumeroEjercicio =0;
			manejadorTutorial.DestuirTutorial(gameObject);
			return;
		}
		
		
		LanzarTutorialConsecutivo(tipoTutorialNuevo,nuevoNumeroEjercicio);
		
	
	}
	public void LanzarTutorialConsecutivo(ManejadorTutorial.TipoTutorial  tipo,int numeroEjercicio){
		
				// The prefab is picked by the enum's integer value, so prefabsTutorial must be in
				// the same order as TipoTutorial.
				manejadorTutorial.prefabInstanciado = (GameObject)Instantiate(manejadorTutorial.prefabsTutorial[(int)tipo]);
					
				manejadorTutorial.referenciaTutorial = manejadorTutorial.prefabInstanciado.GetComponent<Tutorial>();					
				manejadorTutorial.referenciaTutorial.manejadorTutorial =manejadorTutorial.GetComponent<ManejadorTutorial>();
				
				// These fields are set right after Instantiate and before the new step's Start,
				// which reads them. The exercise number comes from nuevoNumeroEjercicio, the same
				// value InstanciarSgteTutorial passes in.
				manejadorTutorial.referenciaTutorial.numeroEjercicio = nuevoNumeroEjercicio;
				manejadorTutorial.referenciaTutorial.numeroRepeticiones =numeroRepeticiones;
				
				// Lets the new step continue the chain.
				manejadorTutorial.referenciaTutorial.mostrarSgteTutorial=true;
				
				 manejadorTutorial.DestuirTutorial(gameObject);
	
	}
}
