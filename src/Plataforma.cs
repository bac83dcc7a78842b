/*
 * Moves the platform forward each time DesplazarPlataformaAdelante is called, using either the
 * current speed or the accelerator speed. A turn works by parenting the platform to a helper pivot
 * placed one radius to the side and rotating that pivot with iTween. When the rotation completes,
 * TerminoRotar unparents the platform and notifies Juego and ControlEscenario. Slopes are handled
 * by iTween moves 5 units up or down, which report back to Juego. Start must run before any turn,
 * because it creates the pivot.
 */
using UnityEngine;

public class Plataforma : MonoBehaviour
{
    public Juego juego;
    public ControlEscenario escenario;
    
    public bool _girando;
    private GameObject gPapaWayPoints;
    private GameObject puntoGiro;
    public float _velocidadPlataforma = 2;
    public float _velocidadInicialPlataforma = 2;
    public float _velocidadNormalPlataforma = 2;
    public float _velocidadAcelerador=25;
    public bool acelerando;
    /// <summary>
    /// UsandoVelocidadLenta compares against this exact value, so slow mode is detected only while
    /// VelocidadLenta's assignment stands.
    /// </summary>
    private float _velocidadLenta=0.5f;

    private float distanciaAnimSubir = 5;
    private float distanciaAnimBajar = 5;

    private float valorAceleracion=1;


    void Start()
    {
        puntoGiro = new GameObject("ayudanteGiro");
    }

    /// <summary>
    /// Does not clear acelerando, so while accelerating the slow speed has no effect on forward
    /// movement.
    /// </summary>
    public void VelocidadLenta()
    {
        _velocidadPlataforma = _velocidadLenta;
    }

    /// <summary>
    /// Changes both the normal speed and the current speed, so a later VelocidadNormal returns to
    /// this value.
    /// </summary>
    public void CambiarVelocidad(float vel)
    {
        _velocidadNormalPlataforma = vel;
        _velocidadPlataforma = vel;
    }

    public void VelocidadNormal()
    {       
        _velocidadPlataforma = _velocidadNormalPlataforma;
        acelerando=false;
    }

    public void VelocidadInicial()
    {
        _velocidadPlataforma = _velocidadInicialPlataforma;
    }


    /// <summary>
    /// Clears acelerando as well, because otherwise forward movement would keep using the
    /// accelerator speed despite the speed being 0.
    /// </summary>
    public void PararPlataforma()
    {
        acelerando = false;
        _velocidadPlataforma = 0;
    }


    public void Acelerar()
    {        
        acelerando = true;
    }

    /// <summary>
    /// Does nothing while a turn is in progress. Otherwise it moves along local forward by
    /// deltaTime times the speed; for example, speed 2 over 0.02 seconds moves 0.04 units.
    /// </summary>
    public void DesplazarPlataformaAdelante()
    {
        if (!_girando)
        {
            valorAceleracion = (acelerando ? _velocidadAcelerador : _velocidadPlataforma);
            transform.Translate(Vector3.forward*Time.deltaTime*valorAceleracion);
        }
    }

    /// <summary>
    /// Snaps the platform to the trigger's x and z while keeping its height. It then offsets the
    /// pivot by the radius along local x for a yaw turn, on the side given by the sign of giro.y.
    /// For any other turn it offsets along local y, negated when giro.x is positive. For example,
    /// radius 4 with giro (0, 90, 0) puts the pivot 4 units along +x.
    /// </summary>
    public void EmpezarGirarPlataforma(Vector3 giro, float radio, Transform triggerFinal)
    {
        float sentidoGiro = giro.y > 0 ? 1 : -1;
        float radioGiroX = radio *sentidoGiro;
        float sentidoGiroZ = giro.x > 0 ? -1 : 1;
        float radioGiroZ = radio * sentidoGiroZ;
        transform.position = new Vector3(triggerFinal.position.x, transform.position.y, triggerFinal.position.z);
        puntoGiro.transform.rotation = transform.rotation;
        puntoGiro.transform.position = transform.position;
        if (giro.y != 0) puntoGiro.transform.Translate(radioGiroX, 0, 0);
        else puntoGiro.transform.Translate(0, radioGiroZ, 0);
        transform.parent = puntoGiro.transform;

        // The tween speed is the base speed times 10. While accelerating, the base is the
        // accelerator speed divided by 3, so 25 becomes about 83.3.
        float velocidadParaRotacion = _velocidadPlataforma;
        if (acelerando) velocidadParaRotacion = _velocidadAcelerador/3;

        RotarSuavizado(puntoGiro, giro, iTween.EaseType.linear, "TerminoRotar", velocidadParaRotacion * 10);
        _girando = true;
    }

    public void TerminoRotar()
    {
        transform.parent =null;
        _girando = false;       
        juego.TerminoGirarPlataforma();
        escenario.TerminoFinSeccion();
    }

    /// <summary>
    /// Sets oncompletetarget to this object because the tweened object is the pivot. Without it,
    /// the TerminoRotar callback would be sent to the pivot instead.
    /// </summary>
    private  void RotarSuavizado(GameObject objeto, Vector3 rotacion, iTween.EaseType easeType,
        string funcionOnComplete,float velocidad)
    {
        var iTweenhash = new System.Collections.Hashtable
        {
            {"amount",rotacion},
            {"easetype", easeType},
            {"oncomplete", funcionOnComplete},
            {"speed", velocidad},           
            {"oncompletetarget", this.gameObject}
        };       
        iTween.RotateAdd(objeto, iTweenhash);
    }

    /// <summary>
    /// Tweens this object itself, so its oncomplete method, including a private one like
    /// TerminoSubirBajarPlataforma, is called on this object by name.
    /// </summary>
    private void MoverITween(Vector3 posicion, iTween.EaseType easeType, bool orientar,
        string funcionOnComplete, float lookTime,float velocidad)
    {
        var iTweenhash = new System.Collections.Hashtable
        {
            {"position", posicion},
            {"easetype", easeType},
            {"orienttopath", orientar},
            {"oncomplete", funcionOnComplete},
            {"looktime", lookTime},
            {"speed", velocidad}          
        };
        iTween.MoveTo(this.gameObject, iTweenhash);
    }

    #region SubirBajarPendienteITween

    public void Subir()
    {
        var posicion = transform.position + new Vector3(0, distanciaAnimSubir, 0);       
        MoverITween(posicion,iTween.EaseType.linear,false, "TerminoSubirBajarPlataforma",0,_velocidadPlataforma);
    }

    public void Bajar()
    {              
        var posicion = transform.position - new Vector3(0, distanciaAnimBajar, 0); ;
        MoverITween(posicion, iTween.EaseType.linear, false, "TerminoSubirBajarPlataforma", 0, _velocidadPlataforma);
    }

    private void TerminoSubirBajarPlataforma()
    {
        juego.TerminoSubirBajarPlataforma();
    }
    #endregion

    public bool UsandoVelocidadLenta()
    {
        return _velocidadPlataforma == _velocidadLenta ? true : false;
    }
}
