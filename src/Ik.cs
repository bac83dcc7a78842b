/*
 * Lets the player drag a character's limbs by touch and snaps each released limb to the nearest of
 * its preset points. Awake indexes the limbs by AvatarIKGoal and by collider GameObject. EasyTouch
 * events then look up the touched limb, and IniciarIKExtremidad switches it from animation to full
 * IK weight. On_Drag moves the limb's IK target under the finger, and AcercarAPuntoIK starts a
 * coroutine that eases the target onto the nearest point and raises OnLockParte. IK positions are
 * stored in jugadorTransform's local space, so they move with the player.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Ik : MonoBehaviour 
{
    public delegate void EventoLockParte(Extremidad extremidad);
    public static event EventoLockParte OnLockParte;

	public Jugador jugador;
	public Transform jugadorTransform;
	public Transform huesoReferencia;
	public Camera camara;
	public GameObject padreCollidersIk;
	public float tiempoAcercamiento;
	
	public List<Extremidad> listaExtremidades = new List<Extremidad>();
	protected Dictionary<GameObject, Extremidad> dictExtremidades = new Dictionary<GameObject, Extremidad>();
	public Dictionary<AvatarIKGoal, Extremidad> dictIkGoal = new Dictionary<AvatarIKGoal, Extremidad>();
	
	protected bool eventsSubscribed;
	
	protected List<Extremidad> extremidadesActivas = new List<Extremidad>();
	
	public IKStencil stencilTouchIK;
	
	public void Awake()
	{
		//Guardar las extremidades en los diferentes dictionaries.
		for (int i = listaExtremidades.Count - 1; i >= 0; i--) 
		{
			Extremidad extremidad = listaExtremidades[i];
			
			// Dictionary.Add throws on a duplicate key, so each AvatarIKGoal may belong to only
			// one limb, and each limb's extra goals must be distinct.
			dictIkGoal.Add(extremidad.ikGoal.ikGoal, extremidad);
			
			for (int j = extremidad.extraExtremidades.Length - 1; j >= 0; j--) 
			{
				extremidad.dictExtraExtremidades.Add(extremidad.extraExtremidades[j].ikGoal.ikGoal, extremidad.extraExtremidades[j]);
			}
		}
		
		// A limb without a collider can still be found by its goal but can never be picked by
		// touch.
		for (int i = listaExtremidades.Count - 1; i >= 0; i--)
		{
			if(listaExtremidades[i].colliderGo != null)
				dictExtremidades.Add(listaExtremidades[i].colliderGo, listaExtremidades[i]);
		}
	}
	
	public void Start()
	{
		// Start and OnEnable both subscribe because OnEnable runs before Start on first
		// activation. The eventsSubscribed flag makes the second call do nothing, so the handlers
		// are never attached twice.
		SubscribirEventosTouch();
	}
	
	public void OnEnable()
	{
		padreCollidersIk.SetActive(true);
		SubscribirEventosTouch();
	}

	public void OnDestroy()
	{
		CancelarEventosTouch();
	}
	
	public void OnDisable()
	{
		padreCollidersIk.SetActive(false);
		CancelarEventosTouch();
	}
	
	protected virtual void CancelarEventosTouch()
	{
		if(!eventsSubscribed)
			return;
			
		EasyTouch.On_Drag -= On_Drag;
		EasyTouch.On_DragStart -= On_DragStart;
		EasyTouch.On_DragEnd -= On_DragEnd;
		EasyTouch.On_SimpleTap -= On_SimpleTap;
		EasyTouch.On_TouchStart -= On_TouchStart;
		
		eventsSubscribed = false;
	}
	
	protected virtual void SubscribirEventosTouch()
	{
		if(eventsSubscribed)
			return;
		
		EasyTouch.On_Drag += On_Drag;
		EasyTouch.On_DragStart += On_DragStart;
		EasyTouch.On_DragEnd += On_DragEnd;
		EasyTouch.On_SimpleTap += On_SimpleTap;
		EasyTouch.On_TouchStart += On_TouchStart;
		
		eventsSubscribed = true;
	}
	
	public Extremidad ColliderValidoParaDrag(GameObject colliderGo, System.Type tipoIk)
	{
		if(dictExtremidades.ContainsKey(colliderGo))
		{
			return dictExtremidades[colliderGo];
		}
		
		return null;
	}
	
	public void SetIkWeights(float w)
	{
		for (int j = listaExtremidades.Count - 1; j >= 0; j--)
		{
			Extremidad extremidad = listaExtremidades[j];
			extremidad.ikGoal.ikWeight = w;
		}
	}
	
	/// <summary>
	/// Touching a limb collider activates the limb and then at once runs the release logic. The
	/// limb is therefore removed from the active list again and eased toward its nearest point.
	/// Unlike drag start, touch start is not filtered by the stencil.
	/// </summary>
	protected virtual void On_TouchStart(Gesture gesture)
	{
		if(gesture.pickObject == null)
			return;
		
		Extremidad extremidadActiva = null;
		
		if((extremidadActiva = ColliderValidoParaDrag(gesture.pickObject, this.GetType())) != null)
		{	
			IniciarIKExtremidad(extremidadActiva);
			AcercarAPuntoIK(gesture);
		}
	}
	
	/// <summary>
	/// A drag that starts outside the stencil rectangle is ignored, so only limbs grabbed inside it
	/// become active for dragging.
	/// </summary>
	protected virtual void On_DragStart(Gesture gesture)
	{
		if(!stencilTouchIK.DentroDelRectangulo(gesture.position))
			return;
		
		Extremidad extremidadActiva = null;
		
		if((extremidadActiva = ColliderValidoParaDrag(gesture.pickObject, this.GetType())) != null)
		{	
			IniciarIKExtremidad(extremidadActiva);
		}
	}
	
	/// <summary>
	/// Only the active limb whose collider is the dragged object moves. The ray is tested against
	/// that collider alone, so the target follows only while the finger stays over it. The old
	/// nearest point's renderer is hidden and the new one's is shown, leaving one marker visible.
	/// </summary>
	protected virtual void On_Drag(Gesture gesture)
	{
		Ray ray = Camera.main.ScreenPointToRay(gesture.position);
		RaycastHit hit;
		
		Collider col = gesture.pickObject.collider;

		for (int i = extremidadesActivas.Count - 1; i >= 0; i--) 
		{
			if(gesture.pickObject == extremidadesActivas[i].colliderGo)
			{
				if(col.Raycast(ray, out hit, Mathf.Infinity))
				{
					Extremidad extremidadActivada = extremidadesActivas[i];
					
					Vector3 posInversaIk = jugadorTransform.InverseTransformPoint(hit.point);
					extremidadActivada.posicionIk = posInversaIk;
					
					if(extremidadActivada.colliderCercano)
					{
						extremidadActivada.colliderCercano.gameObject.GetComponent<Renderer>().enabled=false;
					}

					CalcularColliderMasCercano(posInversaIk, extremidadActivada);
					
					extremidadActivada.colliderCercano.gameObject.GetComponent<Renderer>().enabled=true;
					
					break;
				}
			
			}
		}
	}
	
	protected virtual void On_DragEnd(Gesture gesture)
	{
		AcercarAPuntoIK(gesture);
	}
	
	protected virtual void On_SimpleTap(Gesture gesture)
	{
	
	}
	
	#region Metodos que se usan para movimientos
	
	protected virtual void IniciarIKExtremidad(Extremidad extremidadActiva)
	{
		if(!extremidadesActivas.Contains(extremidadActiva))
		{
			extremidadesActivas.Add(extremidadActiva);
		}

		extremidadActiva.usarAnimacion = false;
		extremidadActiva.ikGoal.ikWeight = 1f;

		if(extremidadActiva.extraExtremidades != null)
		{
			for (int j = extremidadActiva.extraExtremidades.Length - 1; j >= 0; j--) 
			{
				// Extra limbs are looked up in dictIkGoal, so each must also appear in
				// listaExtremidades, or the indexer throws KeyNotFoundException.
				dictIkGoal[extremidadActiva.extraExtremidades[j].ikGoal.ikGoal].usarAnimacion = false;
			}
		}
	}
	
	protected virtual void AcercarAPuntoIK(Gesture gesture)
	{
		Ray ray = Camera.main.ScreenPointToRay(gesture.position);
		RaycastHit hit;
		
		Collider col = gesture.pickObject.collider;
		for (int i = extremidadesActivas.Count - 1; i >= 0; i--) 
		{
			if(gesture.pickObject == extremidadesActivas[i].colliderGo)
			{
				Extremidad extremidadActivada = extremidadesActivas[i];					
				extremidadesActivas.Remove (extremidadActivada);

				// If the ray misses the collider, the point is projected from the screen position
				// at the camera-to-player distance, so a release anywhere still gives a target.
				if(!col.Raycast(ray, out hit, Mathf.Infinity))
				{
					hit.point = Camera.main.ScreenToWorldPoint(new Vector3(gesture.position.x, gesture.position.y,
                        (jugadorTransform.position - Camera.main.transform.position).magnitude));
				}

				// On release the marker is hidden and is not shown again for the new nearest
				// point.
				if(extremidadActivada.colliderCercano)
				{
					extremidadActivada.colliderCercano.gameObject.GetComponent<Renderer>().enabled=false;
				}
				
				Vector3 posInversaIk = jugadorTransform.InverseTransformPoint(hit.point);
				CalcularColliderMasCercano(posInversaIk, extremidadActivada);
				
				StartCoroutine(AcercarUltimoToque(extremidadActivada));

				break;
			}
		}
	}
	
	/// <summary>
	/// Squared distances keep the same ordering without square roots. The search starts at index 0
	/// and needs a strict improvement to switch, so ties keep the earlier winner: for squared
	/// distances [4, 1, 1], scanning from the end picks index 2, and index 1 does not replace it.
	/// colliderPuntos must not be empty.
	/// </summary>
	protected void CalcularColliderMasCercano(Vector3 punto, Extremidad extremidad)
	{
		Vector3 posColliderCercano = jugadorTransform.InverseTransformPoint(extremidad.colliderPuntos[0].position);
		
		float minDistancia = (punto - posColliderCercano).sqrMagnitude;
		
		extremidad.colliderCercano = extremidad.colliderPuntos[0];						
		extremidad.indiceColliderCercano = 0;
		
		for (int j = extremidad.colliderPuntos.Length - 1; j >= 0; j--) 
		{
			posColliderCercano = jugadorTransform.InverseTransformPoint(extremidad.colliderPuntos[j].position);
			
			float distanciaCollider = (punto - posColliderCercano).sqrMagnitude;
			
			if(distanciaCollider < minDistancia)
			{
				minDistancia = distanciaCollider; 
				extremidad.colliderCercano = extremidad.colliderPuntos[j];
				extremidad.indiceColliderCercano = j;
			}
		}
	}
	
	protected IEnumerator AcercarUltimoToque(Extremidad extremidad)
	{
		Vector3 posInicial = extremidad.posicionIk;
		
		Vector3 posFinal = jugadorTransform.InverseTransformPoint(extremidad.colliderCercano.position);  
		
		float tiempoAcercando = 0;

		// Progress is elapsed time times the inverse duration. With tiempoAcercamiento 0.5, the
		// target is halfway after 0.25 s. A zero or negative duration skips the loop and jumps
		// straight to the final point.
		float tiempoAcercamientoInv = (1f / tiempoAcercamiento);
				
		while(tiempoAcercando < tiempoAcercamiento)
		{
			extremidad.posicionIk = Vector3.Lerp(posInicial, posFinal, tiempoAcercando * tiempoAcercamientoInv);
			yield return null;
			tiempoAcercando += Time.deltaTime;
		}
		
		// This assignment makes the end position exact, since the loop stops before progress
		// reaches 1. OnLockParte listeners therefore see the limb already at its locked position.
		extremidad.posicionIk = posFinal;
		extremidad.ultimaPosicionIk = posFinal;

        if (OnLockParte != null)
            OnLockParte(extremidad);
	}
	#endregion
}
