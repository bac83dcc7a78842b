/*
 * Drives the player's pose as a state machine that pairs Animator states with IK setups. Each
 * public action checks the current animator state hash in HacerTransicion, asks animatorJugador to
 * start the animator transition, and on success enters an in-between state through
 * CambiarAEstadoTransicion, which snapshots the current bone positions. On each IK pass,
 * OnAnimatorIK looks the state up in _dictTransiciones: in-between states blend the start and
 * destination IK by the transition's normalized time and, once the animator transition ends,
 * switch to the steady state; steady states apply their own IK. Update handles the jump timeout
 * and firing the missile, and Start must build the table before any action runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class Jugador : MonoBehaviour {

	public Transform jugadorTransform;
	/// <summary>
	/// Steady states (Frente, Abajo, Salto, DobladoDer, DobladoIzq, Disparo) alternate with
	/// in-between states; only the in-between ones are keys in _dictTransiciones and map to the
	/// steady state that follows.
	/// </summary>
	public enum EstadoJugador{
		Frente,
		GirandoFrente,
		Abajo,
		Bajando,
		Subiendo,
		Salto,
		Saltando,
		Cayendo,
		DobladoDer,
		DoblandoDerecha,
		EnderezandoDerecha,
		DobladoIzq,
		DoblandoIzquierda,
		EnderezandoIzquierda,
		Disparo,
		DisparoInicio,
		DisparoFin
	}
	
	public EstadoJugador estadoJugador;
	
	/// <summary>
	/// Holds the IK to enable and the state to enter once the animator transition of an in-between
	/// state has finished; a null ik leaves the destination state without IK, so the animation
	/// alone places the limbs.
	/// </summary>
	public class TrancisionEstado
	{
		public Ik ikJugador;
		public EstadoJugador sigEstado;
		public TrancisionEstado(Ik ik,EstadoJugador e){
			ikJugador = ik;
			sigEstado = e;
		}
	}

	public AnimatorJugador animatorJugador;
	private AnimatorStateInfo _estadoAnimator;
	/// <summary>
	/// Captured only while layer 0 is not transitioning, so during a transition it still holds the
	/// state being left.
	/// </summary>
	private AnimatorStateInfo _anteriorEstado;

	
	/// <summary>
	/// Keyed by in-between states only; whether the current state is a key decides, in
	/// OnAnimatorIK, between blending and steady IK.
	/// </summary>
	private Dictionary<EstadoJugador,TrancisionEstado> _dictTransiciones;
	private TrancisionEstado _transicionActual;
		
	public Ik ikFrontal;
	public Ik ikAbajo;
	public Ik ikDobladoIzq;
	public Ik ikDobladoDer;
	
	/// <summary>
	/// IK of the current steady state; null after entering Salto, Disparo or a DisparoFin target
	/// without IK, in which case OnAnimatorIK sets no goals.
	/// </summary>
	private Ik _ikEstado;
	
	/// <summary>
	/// Both are captured by CambiarAEstadoTransicion and read by ActualizarTransicionIk to pick the
	/// blend mode.
	/// </summary>
	private Ik _ikInicio;
	private Ik _ikDestino;

	public IkGoal[] ikGoals;
	
	public Tronco troncoJugador;

	public float tiempoSalto;
	/// <summary>
	/// Seconds spent in Salto; reset once CaerDeSalto has been called, whether or not that
	/// transition was accepted.
	/// </summary>
	private float _tiempoSaltando;

	/// <summary>
	/// Set when the missile is launched so each Disparo state fires only once.
	/// </summary>
	private bool _disparo;
	/// <summary>
	/// Animator state hash when the shot began; FinDeDisparo transitions back to this hash.
	/// </summary>
	private int _estadoAnimatorInicioDisparo;
	public GameObject misil;
	public Transform[] salidaMisil;
	public GameObject prefabExplosion1;

	public Juego juego;

	/// <summary>
	/// Static, so shared by all Jugador instances; set when a start IK exists so the destination
	/// state is committed one IK pass after the animator transition ends.
	/// </summary>
	private static bool _esperarUnFrameFinalTransicion;
	
	public void Start () {
		juego = FindObjectOfType<Juego>();
		_dictTransiciones = new Dictionary<EstadoJugador, TrancisionEstado>();
		_dictTransiciones.Add(EstadoJugador.GirandoFrente, new TrancisionEstado(ikFrontal,EstadoJugador.Frente));
		// Saltando leads to Salto with no IK, leaving the jump entirely to the animation.
		_dictTransiciones.Add(EstadoJugador.Saltando, new TrancisionEstado(null,EstadoJugador.Salto));
		_dictTransiciones.Add(EstadoJugador.Cayendo, new TrancisionEstado(ikFrontal,EstadoJugador.Frente));
		_dictTransiciones.Add(EstadoJugador.Bajando, new TrancisionEstado(ikAbajo,EstadoJugador.Abajo));
		_dictTransiciones.Add(EstadoJugador.Subiendo, new TrancisionEstado(ikFrontal,EstadoJugador.Frente));
		_dictTransiciones.Add(EstadoJugador.DoblandoDerecha, new TrancisionEstado(ikDobladoDer,EstadoJugador.DobladoDer));
		_dictTransiciones.Add(EstadoJugador.DoblandoIzquierda, new TrancisionEstado(ikDobladoIzq,EstadoJugador.DobladoIzq));
		_dictTransiciones.Add(EstadoJugador.EnderezandoDerecha, new TrancisionEstado(ikFrontal,EstadoJugador.Frente));
		_dictTransiciones.Add(EstadoJugador.EnderezandoIzquierda, new TrancisionEstado(ikFrontal,EstadoJugador.Frente));
		// DisparoFin's entry is overwritten by Disparar on every shot so the shot returns to the
		// pose it started from.
		_dictTransiciones.Add(EstadoJugador.DisparoInicio, new TrancisionEstado(null,EstadoJugador.Disparo));
		_dictTransiciones.Add(EstadoJugador.DisparoFin, new TrancisionEstado(null,EstadoJugador.Frente));

		// Starts in Frente with the frontal IK enabled and every other known IK disabled.
		CambiarAEstado(ikFrontal,EstadoJugador.Frente);
	}
	
		
	public void Update () {
		// HacerTransicion reads nameHash from this cached value, so it reflects the state as of
		// this frame's Update.
		_estadoAnimator = animatorJugador.animator.GetCurrentAnimatorStateInfo(0);

		if(estadoJugador == EstadoJugador.Salto){
			_tiempoSaltando += Time.deltaTime;
			// For example, with tiempoSalto at 1.2 and 60 frames per second, the fall starts after
			// about 72 frames in Salto.
			if(_tiempoSaltando >= tiempoSalto){
				CaerDeSalto();
				_tiempoSaltando = 0;
			}
		}

		// The missile fires once the animator float read through hashDireccionCurva drops below 1;
		// FinDeDisparo then starts the return to the recorded state.
		if(estadoJugador == EstadoJugador.Disparo && _disparo == false &&
		   animatorJugador.animator.GetFloat(animatorJugador.hashDireccionCurva) < 1){
			_disparo = true;
			LanzarMisil();
			FinDeDisparo();
		}

		if(animatorJugador.animator.IsInTransition(0) == false){
			_anteriorEstado = _estadoAnimator;
		}
	}
	
	Ik _ikTransicion;
	
	/// <summary>
	/// Called by Unity on each IK pass; the transition weights and positions are updated before
	/// they are applied.
	/// </summary>
	public void OnAnimatorIK(int layerIndex){
		if(juego.EstaEstadoJugando()){
			juego.MoverCabeza();
		}
		if(_dictTransiciones.TryGetValue(estadoJugador, out _transicionActual)){
			ActualizarTransicionIk(_transicionActual);
			ActualizarPosConIk(_ikTransicion,true);
		}else if(_ikEstado != null){
			ActualizarPosConIk(_ikEstado,false);
		}
		
	}

	/// <summary>
	/// Clears every goal's actualizado flag so each IK goal is set at most once per pass. In steady
	/// mode, limbs marked usarAnimacion first copy their animated bone position, and extra limbs
	/// take their owner's position and weight before the limbs themselves are applied; during a
	/// transition the positions prepared by ActualizarTransicionIk are used unchanged.
	/// </summary>
	private void ActualizarPosConIk(Ik ik,bool transicion){
		for (int i = ikGoals.Length -1; i >= 0; i--) {
			ikGoals[i].actualizado = false;
		}

		List<Extremidad> listaExtremidades = ik.listaExtremidades;
		if(listaExtremidades != null){
			for (int i = listaExtremidades.Count -1; i >= 0 ; i--) {
				Extremidad extremidad = listaExtremidades[i];
				if(extremidad.usarAnimacion == true && transicion == false){
					// Stored relative to jugadorTransform so the position stays valid while the
					// player moves; it is converted back to world space before SetIKPosition.
					Vector3 posicionRelativa = jugadorTransform.InverseTransformPoint( extremidad.ikGoal.hueso.position );
					extremidad.posicionIk = posicionRelativa;
				}
			}

			if(transicion == false){
				// Extra limbs are applied first and flagged, so they win over a limb's own entry
				// for the same goal.
				for (int i = listaExtremidades.Count -1; i >= 0 ; i--) {
					Extremidad extremidad = listaExtremidades[i];
					if(extremidad.extraExtremidades != null){
						for (int j = extremidad.extraExtremidades.Length -1; j >= 0; j--) {
							if(extremidad.extraExtremidades[j].ikGoal.actualizado == false){
								animatorJugador.animator.SetIKPositionWeight(extremidad.extraExtremidades[j].ikGoal.ikGoal,extremidad.ikGoal.ikWeight);
								Vector3 posicionExtra = jugadorTransform.TransformPoint( extremidad.posicionIk);
								animatorJugador.animator.SetIKPosition(extremidad.extraExtremidades[j].ikGoal.ikGoal,posicionExtra);
								extremidad.extraExtremidades[j].ikGoal.actualizado = true;
							}
						}
					}
				}
			}

			for (int i = listaExtremidades.Count -1; i >= 0 ; i--) {
				Extremidad extremidad = listaExtremidades[i];
				if(extremidad.ikGoal.actualizado == false){
					animatorJugador.animator.SetIKPositionWeight(extremidad.ikGoal.ikGoal,extremidad.ikGoal.ikWeight);
					Vector3 posicionGlobal =  jugadorTransform.TransformPoint( extremidad.posicionIk);
					animatorJugador.animator.SetIKPosition(extremidad.ikGoal.ikGoal,posicionGlobal);
					extremidad.ikGoal.actualizado = true;
				}
			}
		}
	}
	
	/// <summary>
	/// Enables the given IK and disables each of the four known IKs that differ from it; passing
	/// null disables all four.
	/// </summary>
	private void CambiarIkActivo(Ik ik){
		//asignar el ik al estado
		_ikEstado = ik;
		
		//activar ik
		if(_ikEstado != null){
			_ikEstado.enabled = true;
		}
		
		//desactivar ik
		if(ikAbajo != null && ik != ikAbajo){
			ikAbajo.enabled = false;
		}
		if(ikDobladoDer != null && ik != ikDobladoDer){
			ikDobladoDer.enabled = false;
		}
		if(ikDobladoIzq != null && ik != ikDobladoIzq){
			ikDobladoIzq.enabled = false;
		}		
		if(ikFrontal != null && ik != ikFrontal){
			ikFrontal.enabled = false;
		}
	}
	
	/// <summary>
	/// Disables the current IK component and records it as the blend start. Each of its limbs takes
	/// the current bone position into posicionIk and ultimaPosicionIk, which become the starting
	/// point of the lerp in ActualizarTransicionIk.
	/// </summary>
	private void CambiarAEstadoTransicion(EstadoJugador estado){
		if(_ikEstado != null){
			_ikEstado.enabled = false;
		}
		
		_ikInicio = _ikEstado;
		// Throws KeyNotFoundException if the state has no entry in _dictTransiciones.
		_ikDestino = _dictTransiciones[estado].ikJugador;
		estadoJugador = estado;
		
		if(_ikEstado != null){
			for (int i = _ikEstado.listaExtremidades.Count -1; i >= 0; i--) {
				Extremidad extremidad = _ikEstado.listaExtremidades[i];
				Vector3 posicionRelativa = jugadorTransform.InverseTransformPoint( extremidad.ikGoal.hueso.position );
				extremidad.posicionIk = posicionRelativa;
				extremidad.ultimaPosicionIk = posicionRelativa;
			}
		}
	}
	
	private void CambiarAEstado(Ik ikActivar,EstadoJugador estado){
		CambiarIkActivo(ikActivar);
		estadoJugador = estado;
	}
	/// <summary>
	/// While layer 0 transitions, normalized runs from 0 to 1. With both IKs, each start limb is
	/// matched to the destination limb on the same goal: animated destination limbs fade from
	/// weight 1, the others lerp toward their destination position at full weight. With only a
	/// start IK its weights fade out; with only a destination IK they fade in. Once the animator
	/// transition ends, the next steady state is committed.
	/// </summary>
	public void ActualizarTransicionIk(TrancisionEstado transicionEstado){
		if(animatorJugador.animator.IsInTransition(0)){
			AnimatorTransitionInfo transicion = animatorJugador.animator.GetAnimatorTransitionInfo(0);
			float normalized = transicion.normalizedTime;
			
			if(_ikInicio != null && _ikDestino != null){
				for (int i = _ikInicio.listaExtremidades.Count-1; i >= 0; i--) {
					Extremidad extremidad = _ikInicio.listaExtremidades[i];
					Extremidad extremidadD;
					if(_ikDestino.dictIkGoal.TryGetValue(extremidad.ikGoal.ikGoal, out extremidadD)){
						if(extremidadD.usarAnimacion == true){
							// For example, at normalized 0.25 the weight is 0.75, so the IK keeps
							// most of its hold before handing the limb to the animation.
							extremidadD.ikGoal.ikWeight = 1-normalized;
							extremidadD.posicionIk = extremidad.posicionIk;
						}else{
							// At normalized 0.25 the goal sits a quarter of the way from the start
							// limb's last position to the destination's last position.
							extremidadD.posicionIk = Vector3.Lerp(extremidad.ultimaPosicionIk,extremidadD.ultimaPosicionIk,normalized);
							extremidadD.ikGoal.ikWeight = 1;
							if(extremidadD.extraExtremidades != null){
								for (int j = extremidadD.extraExtremidades.Length-1; j >= 0; j--) {
									Extremidad extremidadExtra;
									if(_ikInicio.dictIkGoal.TryGetValue(extremidadD.extraExtremidades[j].ikGoal.ikGoal, out extremidadExtra)){
										// Extra limbs lerp from the start limb that drives the
										// same goal toward the destination limb's last position.
										extremidadD.extraExtremidades[j].posicionIk = Vector3.Lerp(extremidadExtra.ultimaPosicionIk,extremidadD.ultimaPosicionIk,normalized);
										extremidadD.extraExtremidades[j].ikGoal.ikWeight = 1;
									}
								}
							}
						}
					}else{
						Debug.LogError("Faltan IKs por asignar");
					}
				}
				
				_ikTransicion = _ikDestino;
				_esperarUnFrameFinalTransicion = true;
			}else if(_ikInicio != null){
				_ikInicio.SetIkWeights(1-normalized);
				_ikTransicion = _ikInicio;
				_esperarUnFrameFinalTransicion = true;
			}else if(_ikDestino != null){
				_ikDestino.SetIkWeights(normalized);
				_ikTransicion = _ikDestino;
			}else{
				Debug.LogError("Esta trancision no debe existir");
			}
			
		}else if(_esperarUnFrameFinalTransicion){
			_esperarUnFrameFinalTransicion = false;
		}else{
			// Enables the destination IK and enters the steady state named in the table entry.
			CambiarAEstado(transicionEstado.ikJugador,transicionEstado.sigEstado);
		}
	}
	
	/// <summary>
	/// Each action below returns false when the current animator state is not in its allowed list
	/// or when the animator refuses; the callback runs only on success.
	/// </summary>
	public bool Subir(){		
		return HacerTransicion(new int[]{animatorJugador.hashesEstados[AnimatorJugador.ESTADO_ABAJO] },
		        	           animatorJugador.hashesEstados[AnimatorJugador.ESTADO_SUBIR],
		          () =>{
				              // The turned-trunk collider is enabled only by the bending actions
				              // and disabled by the others that touch it.
				              troncoJugador.colliderTroncoGirado.SetActive(false);
				              CambiarAEstadoTransicion(EstadoJugador.Subiendo);
			         } 
					 );
	}
	
	public bool Bajar(){ 
		return HacerTransicion(new int[]{animatorJugador.hashesEstados[AnimatorJugador.ESTADO_FRENTE],
										animatorJugador.hashesEstados[AnimatorJugador.ESTADO_DOBLADO_DERECHA],
										animatorJugador.hashesEstados[AnimatorJugador.ESTADO_DOBLADO_IZQUIERDA]},
		        	          animatorJugador.hashesEstados[AnimatorJugador.ESTADO_ABAJO],
		          () =>{
				              troncoJugador.colliderTroncoGirado.SetActive(false);
				              CambiarAEstadoTransicion(EstadoJugador.Bajando);
			         } 
					 );
	}
	
	public bool EnderezarEspaldaDerecha(){
		return HacerTransicion(new int[]{animatorJugador.hashesEstados[AnimatorJugador.ESTADO_DOBLADO_DERECHA] },
		        	           animatorJugador.hashesEstados[AnimatorJugador.ESTADO_FRENTE],
		          () =>{
				              troncoJugador.colliderTroncoGirado.SetActive(false);
				              CambiarAEstadoTransicion(EstadoJugador.EnderezandoDerecha);
				            } 
					 );
	}
	
	public bool EnderezarEspaldaIzquierda(){		
		return HacerTransicion(new int[]{animatorJugador.hashesEstados[AnimatorJugador.ESTADO_DOBLADO_IZQUIERDA] },
		        	           animatorJugador.hashesEstados[AnimatorJugador.ESTADO_FRENTE],
		          () =>{
				              troncoJugador.colliderTroncoGirado.SetActive(false);
				              CambiarAEstadoTransicion(EstadoJugador.EnderezandoIzquierda);
			         } 
					 );
	} 
	
	public bool DoblarDerecha(){ 
		return HacerTransicion(new int[]{animatorJugador.hashesEstados[AnimatorJugador.ESTADO_FRENTE]},
		        	           animatorJugador.hashesEstados[AnimatorJugador.ESTADO_DOBLADO_DERECHA],
		          () =>{
				              troncoJugador.colliderTroncoGirado.SetActive(true);
				              CambiarAEstadoTransicion(EstadoJugador.DoblandoDerecha);
			         } 
					 );
	}
	
	public bool DoblarIzquierda(){		
		return HacerTransicion(new int[]{animatorJugador.hashesEstados[AnimatorJugador.ESTADO_FRENTE]},
		        	           animatorJugador.hashesEstados[AnimatorJugador.ESTADO_DOBLADO_IZQUIERDA],
		          () =>{
				              troncoJugador.colliderTroncoGirado.SetActive(true);
				              CambiarAEstadoTransicion(EstadoJugador.DoblandoIzquierda);
			         } 
					 );
	}
	
	/// <summary>
	/// juego.Saltar is called before validation, so it runs even when the jump transition is
	/// rejected.
	/// </summary>
	public bool Saltar(){  
		juego.Saltar();
		return HacerTransicion(new int[]{animatorJugador.hashesEstados[AnimatorJugador.ESTADO_FRENTE]},
		        	           animatorJugador.hashesEstados[AnimatorJugador.ESTADO_SALTO],
		          () =>{
							CambiarAEstadoTransicion(EstadoJugador.Saltando);
			         } 
					 );
	}

	public bool CaerDeSalto(){ 
		return HacerTransicion(new int[]{animatorJugador.hashesEstados[AnimatorJugador.ESTADO_SALTO]},
								animatorJugador.hashesEstados[AnimatorJugador.ESTADO_FRENTE],
								() =>{
										CambiarAEstadoTransicion(EstadoJugador.Cayendo);
									} 
					 );
	}

	/// <summary>
	/// Has no allowed-state list, so it can start from any animator state except while a shot is in
	/// progress. It stores the current IK and state in the DisparoFin entry so the shot ends in the
	/// pose it began from.
	/// </summary>
	public bool Disparar(){
		if(estadoJugador == EstadoJugador.Disparo ||
		   estadoJugador == EstadoJugador.DisparoInicio ||
		   estadoJugador == EstadoJugador.DisparoFin){
			return false;
		}
		_disparo = false;
		_estadoAnimatorInicioDisparo = _estadoAnimator.nameHash;
		_dictTransiciones[EstadoJugador.DisparoFin].ikJugador = _ikEstado;
		_dictTransiciones[EstadoJugador.DisparoFin].sigEstado = estadoJugador;
		return HacerTransicion(null,
								animatorJugador.hashesEstados[AnimatorJugador.ESTADO_DISPARAR],
								() =>{
										CambiarAEstadoTransicion(EstadoJugador.DisparoInicio);
									} 
					 );
	}

	public bool FinDeDisparo(){
		return HacerTransicion(new int[]{animatorJugador.hashesEstados[AnimatorJugador.ESTADO_DISPARAR]},
								_estadoAnimatorInicioDisparo,
								() =>{
										CambiarAEstadoTransicion(EstadoJugador.DisparoFin);
									} 
					 );
	}

	
	/// <summary>
	/// A null hash list skips validation; otherwise the current hash must match one entry. The
	/// callback, which sets the in-between state, runs only after animatorJugador accepts the
	/// transition.
	/// </summary>
	private bool HacerTransicion(int[] hashesPorValidar,int hashEstadoFinal,System.Action codigoTransicion){
		int estadoActualHash = _estadoAnimator.nameHash;
		//validar el estado actual del animator con los hash que permiten la trancision
		if(hashesPorValidar != null){
			bool hashValido = false;
			for (int j = hashesPorValidar.Length-1; j >= 0;  j--) {
				if(estadoActualHash == hashesPorValidar[j]){
					hashValido = true;
					break;
				}
				
			}
			if(hashValido == false){
				Debug.Log("No esta en un estado valido para la trancision");
				return false;
			}
		}
		
		//hacer la transicion a trancision alamacenada
		bool res = animatorJugador.TransicionAEstado(estadoActualHash,hashEstadoFinal);
		if(res == true){
			if(codigoTransicion != null){
				codigoTransicion();
			}
		}else{
			Debug.LogError("Error al hacer la transicion");
			return false;
		}
		return true;
	}
	
	public AnimatorStateInfo ActualEstadoAnimacion(){
		return _estadoAnimator;
	}

	public AnimatorStateInfo AnteriorEstadoAnimacion(){
		return _anteriorEstado;
	}

	/// <summary>
	/// Random.Range with int arguments returns 0 or 1, so salidaMisil needs at least two entries.
	/// The flash is parented to the chosen outlet and removed after 0.5 s; the missile is removed
	/// after 4 s.
	/// </summary>
	public void LanzarMisil(){
		int salida = Random.Range(0,2);
		GameObject explosion = (GameObject)Instantiate(prefabExplosion1,
		                                               salidaMisil[salida].position,salidaMisil[salida].rotation);
		explosion.transform.parent = salidaMisil[salida].transform;
		if(explosion != null){
			Destroy(explosion,0.5f);
		}

		GameObject misilInstanciado = (GameObject)Instantiate(misil,
		                                                      salidaMisil[salida].position,salidaMisil[salida].rotation);
		Vector3 direccion = salidaMisil[salida].TransformDirection(Vector3.forward);
		// For a forward direction of (0,0,1), the velocity is (0,5,30): 30 along the outlet plus 5
		// upward.
		misilInstanciado.rigidbody.velocity = direccion * 30 + Vector3.up * 5;
		Destroy(misilInstanciado.gameObject,4);
	}

}
