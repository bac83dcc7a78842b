/*
 * Turns drags that start on one of the two log colliders into player moves. On_DragStart marks a
 * gesture whose picked object is colliderTronco or colliderTroncoGirado, and On_DragEnd maps the
 * swipe direction and the player's current EstadoJugador to a Jugador action. EasyTouch handlers
 * are added in Start or OnEnable and removed in OnDisable or OnDestroy.
 */
using UnityEngine;

public class Tronco : MonoBehaviour 
{
	//Clases
	public Jugador jugador;
	public GameObject colliderTronco;
	public GameObject colliderTroncoGirado;
	public Camera camara;
	private bool _gestureActivo;
    /// <summary>
    /// OnEnable and Start both subscribe on first activation, so without this guard each drag would
    /// call the handlers twice.
    /// </summary>
    private bool _eventsSubscribed;

	//Métodos
	public void Start () 
	{
        SuscribirEventosTouch();
	}

    public void OnEnable()
    {
        SuscribirEventosTouch();
    }

    public void OnDestroy()
    {
        CancelarEventosTouch();
    }

    public void OnDisable()
    {
        CancelarEventosTouch();
    }

    private void CancelarEventosTouch()
    {
        if (!_eventsSubscribed)
        {
            return;
        }

		EasyTouch.On_DragStart -= On_DragStart;
		EasyTouch.On_DragEnd -= On_DragEnd;

        _eventsSubscribed = false;
    }

    private void SuscribirEventosTouch()
    {
        if (_eventsSubscribed)
        {
            return;
        }

		EasyTouch.On_DragStart += On_DragStart;
		EasyTouch.On_DragEnd += On_DragEnd;

        _eventsSubscribed = true;
    }
									  
	private void On_DragStart(Gesture gesture)	
	{
		if(gesture.pickObject == colliderTronco || gesture.pickObject == colliderTroncoGirado)
		{
			_gestureActivo = true;
		}
    }
	
    private void On_DragEnd(Gesture gesture)
	{		
		// Drags that did not start on a log are ignored; the flag is cleared only at the end of a
		// marked drag.
		if(_gestureActivo)
		{
            // Hacia arriba
            if(gesture.swipe == EasyTouch.SwipeType.Up)
	        {
				if(jugador.estadoJugador == Jugador.EstadoJugador.Frente)
				{
					jugador.Saltar();
				}
				else if(jugador.estadoJugador == Jugador.EstadoJugador.Abajo)
				{
					jugador.Subir();
						
				}
				else if(jugador.estadoJugador == Jugador.EstadoJugador.DobladoIzq)
				{
					jugador.EnderezarEspaldaIzquierda();
				}
				else if(jugador.estadoJugador == Jugador.EstadoJugador.DobladoDer)
				{
					jugador.EnderezarEspaldaDerecha();
				}
	        }
		
	        // Hacia la izquierda
            if(gesture.swipe == EasyTouch.SwipeType.Left)
	        {
				// A left swipe from Frente bends left, and while bent right it straightens back;
				// while bent left or in Abajo it does nothing.
				if(jugador.estadoJugador == Jugador.EstadoJugador.Frente)
				{
					jugador.DoblarIzquierda();
				}
				else if(jugador.estadoJugador == Jugador.EstadoJugador.DobladoDer)
				{
					jugador.EnderezarEspaldaDerecha();
				}
			}
		
	        // Hacia la derecha
            if(gesture.swipe == EasyTouch.SwipeType.Right)
	        {
				if(jugador.estadoJugador == Jugador.EstadoJugador.Frente)
				{
					jugador.DoblarDerecha();
				}
				else if(jugador.estadoJugador == Jugador.EstadoJugador.DobladoIzq)
				{
					jugador.EnderezarEspaldaIzquierda();
				}
			}
			// Hacia abajo
            if(gesture.swipe == EasyTouch.SwipeType.Down)
	        {
			    // A down swipe calls Bajar from Frente or from either bent state, and does nothing
			    // from Abajo.
			    if(jugador.estadoJugador == Jugador.EstadoJugador.Frente)
				{
				    jugador.Bajar();
				}
	            else if(jugador.estadoJugador == Jugador.EstadoJugador.DobladoDer)
				{
				    jugador.Bajar();
				}
	            else if(jugador.estadoJugador == Jugador.EstadoJugador.DobladoIzq)
				{
				    jugador.Bajar();
				}
			}
			_gestureActivo = false;
	    }
    }
}
