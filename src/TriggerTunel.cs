/*
 * Marks the entry and exit of a tunnel section for the object tagged Plataforma. The entry trigger
 * hands Juego the exit transform, and the exit trigger hands Juego its Seccion. Each trigger fires
 * only once, guarded by its own flag.
 */
using UnityEngine;

public class TriggerTunel : MonoBehaviour 
{
	public enum TipoTriggerTunel
	{
		inicioSeccion,
		finalSeccion
	};
	
	//Componentes editor
	public TipoTriggerTunel tipoTriggerTunel;
	public Transform puntoFinal;
	public Seccion finSeccion;
	
	//Flags
	private bool triggerActivoSalida;
	private bool triggerActivoEntrada;
		
	//Clases
	public Juego juego;
	public ControlEscenario controlEscenario;
	
	void Start () 
	{
		juego = (Juego)FindObjectOfType(typeof(Juego));
		controlEscenario = (ControlEscenario)FindObjectOfType(typeof(ControlEscenario));
		
		if(juego == null) print("Error Clase Juego no encontrada ");
		if(controlEscenario == null) print("Error Clase Juego no encontrada ");
		
		if(tipoTriggerTunel == TipoTriggerTunel.inicioSeccion)
		{
			// The parent must hold at least two TriggerTunel children, or the indexing below
			// throws. Of the first two, the finalSeccion one becomes puntoFinal, and if both are,
			// the second wins.
			TriggerTunel[] triggersSeccion = transform.parent.GetComponentsInChildren<TriggerTunel>();
			
			if(triggersSeccion[0].tipoTriggerTunel == TipoTriggerTunel.finalSeccion) 
				puntoFinal = triggersSeccion[0].transform;
			if(triggersSeccion[1].tipoTriggerTunel == TipoTriggerTunel.finalSeccion) 
				puntoFinal = triggersSeccion[1].transform;
		}
	}

	void OnTriggerEnter(Collider col)
	{
		//Comprobamos si es la plataforma
		if(col.gameObject.tag != "Plataforma")
		{
			return;
		}
		//Comprobamos el tipo de trigger
		if(!triggerActivoEntrada && tipoTriggerTunel == TipoTriggerTunel.inicioSeccion)
		{
			juego.LlegoInicioSeccion(puntoFinal);
			triggerActivoEntrada	=true;
		}
		else if(!triggerActivoSalida && tipoTriggerTunel == TipoTriggerTunel.finalSeccion)
		{
			triggerActivoSalida = true;
			juego.LlegoFinSeccion(finSeccion, transform);
		}
	}
}
