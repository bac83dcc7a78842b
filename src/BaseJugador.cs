/*
 * Moves the player's base between left, centre and right lanes when the player drags on it. Each
 * move plays a legacy Animation clip, sets posicionBase to Trancision and records the target in
 * posicionDestino. FinTrancision commits that target, and until it runs the move methods do
 * nothing. A flag guards adding and removing the touch handler, so the paired Unity callbacks
 * never subscribe it twice. Entering a trigger tagged Muro plays a sound and asks Juego to make
 * that wall transparent.
 */
using UnityEngine;

public class BaseJugador : MonoBehaviour
{
    public enum PosicionBase
    {
        Izquierda,
        Centro,
        Derecha,
        /// <summary>
        /// Intermediate state while a slide clip plays; neither move method acts from it.
        /// </summary>
        Trancision
    }

    public Animation animationBase;

    public GameObject baseJugador;

    public Juego juego;

    /// <summary>
    /// Static, so every BaseJugador shares it; this class only ever sets it to true.
    /// </summary>
    public static bool colisionandoBase;

    public Plataforma plataforma;

    protected bool eventsSubscribed;

    public Transform puntoInicial;

    [HideInInspector]
    public PosicionBase posicionBase;

    private PosicionBase posicionDestino;

    private static string AnimMoverCentroIzq = "MoverCentroIzq";

    private static string AnimMoverCentroDer = "MoverCentroDer";

    private static string AnimMoverIzqCentro = "MoverIzqCentro";

    private static string AnimMoverDerCentro = "MoverDerCentro";

    public BaseJugador()
    {
        posicionBase = PosicionBase.Centro;
        posicionDestino = PosicionBase.Centro;
    }

    public void Start()
    {
        // Start and OnEnable both run on first activation; the eventsSubscribed check keeps the
        // handler from being added twice.
        SubscribirEventosTouch();
    }

    public void OnEnable()
    {
        SubscribirEventosTouch();
    }

    public void OnDestroy()
    {
        CancelarEventosTouch();
    }

    public void OnDisable()
    {
        CancelarEventosTouch();
    }

    protected virtual void CancelarEventosTouch()
    {
        if (!eventsSubscribed)
        {
            return;
        }
        EasyTouch.On_Drag -= new EasyTouch.DragHandler(On_Swipe);
        eventsSubscribed = false;
    }

    protected virtual void SubscribirEventosTouch()
    {
        if (eventsSubscribed)
        {
            return;
        }
        EasyTouch.On_Drag += new EasyTouch.DragHandler(On_Swipe);
        eventsSubscribed = true;
    }

    protected virtual void On_Swipe(Gesture gesture)
    {
        // Drags are ignored while the game is paused or the platform is turning, accelerating or
        // jumping.
        if (juego.EstaEstadoPausado() || juego.plataforma._girando || plataforma.acelerando || juego.saltando)
        {
            return;
        }
        if (gesture.pickObject == baseJugador)
        {
            // The handler is attached to On_Drag, but only the swipe direction of a drag that
            // picked baseJugador is used.
            if (gesture.swipe == EasyTouch.SwipeType.Left)
            {
                MoverIzquierda();
            }
            else if (gesture.swipe == EasyTouch.SwipeType.Right)
            {
                MoverDerecha();
            }
        }
    }

    public void MoverIzquierda()
    {
        if (posicionBase == PosicionBase.Centro)
        {
            juego.audio.PlayOneShot(juego.sonidoDeslizar);
            animationBase.CrossFade(AnimMoverCentroIzq);
            posicionDestino = PosicionBase.Izquierda;
            posicionBase = PosicionBase.Trancision;
        }
        // The first branch has already set posicionBase to Trancision, so at most one branch runs
        // per call; from Izquierda nothing happens.
        if (posicionBase == PosicionBase.Derecha)
        {
            juego.audio.PlayOneShot(juego.sonidoDeslizar);
            animationBase.CrossFade(AnimMoverDerCentro);
            posicionDestino = PosicionBase.Centro;
            posicionBase = PosicionBase.Trancision;
        }
    }

    public void MoverDerecha()
    {
        if (posicionBase == PosicionBase.Centro)
        {
            juego.audio.PlayOneShot(juego.sonidoDeslizar);
            animationBase.CrossFade(AnimMoverCentroDer);
            posicionDestino = PosicionBase.Derecha;
            posicionBase = PosicionBase.Trancision;
        }
        if (posicionBase == PosicionBase.Izquierda)
        {
            juego.audio.PlayOneShot(juego.sonidoDeslizar);
            animationBase.CrossFade(AnimMoverIzqCentro);
            posicionDestino = PosicionBase.Centro;
            posicionBase = PosicionBase.Trancision;
        }
    }

    public void FinTrancision()
    {
        // This is the only call that leaves Trancision.
        posicionBase = posicionDestino;
    }

    public void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject.tag == "Muro" && !colisionandoBase)
        {
            colisionandoBase = true;
            juego.audio.PlayOneShot(juego.sonidoPasoMuro);
            juego.PonerTransparenteMuro(collision.gameObject);
        }
    }
}
