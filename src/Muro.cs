/*
 * Builds one wall row out of three pieces, placed left, centre and right, from the wall types of
 * the current level. Random types are resolved first, and then each piece is assembled from arm,
 * foot, gap, solid or jump prefabs. Each piece is a container object offset sideways and parented
 * to this wall. The chosen prefab indices are appended to indiceMuros. The wall reports to Juego
 * at most once, either when it touches the player or when it reaches the end of its run, and then
 * destroys itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class Muro : MonoBehaviour
{
    public Juego _juego;

    private Transform _jugador;
    private bool _muroActivo;
    private Nivel _nivelActual;
    private Vector3 _posInicio;
    private Transform _rootJugador;
    public GameObject acelerador;
    public GameObject aceleradorPrefab;
    public GameObject[] brazoDer;
    public GameObject[] brazoIzq;
    public GameObject muroAbrirPiernas;
    public GameObject muroSalto;
    public GameObject muroSolidoPrefab;

    public GameObject[] murosGirados;
    public GameObject[] pieDer;
    public GameObject[] pieIzq;
    public Transform posInicial;
    public GameObject muroOffsetPrefab;
    public GameObject fondoMuro;
    private readonly Vector3 _offsetMuroAbajo = new Vector3(0, -1, 0);
    /// <summary>
    /// Holds one wall type per slot, in the order left, centre, right. Inicializar fills it and
    /// CrearMurosNivel reads it by index.
    /// </summary>
    public List<Nivel.TipoMuro> _tiposMuro = new List<Nivel.TipoMuro>();
    public float velocidad = 2;
    /// <summary>
    /// Receives one int array per built piece, except jump pieces. Entries line up with the slots
    /// only when no slot is a jump wall.
    /// </summary>
    public List<int[]> indiceMuros = new List<int[]>();
    /// <summary>
    /// This array is static, so every Muro writes into the same three slots and the most recently
    /// built wall overwrites them.
    /// </summary>
    public static Transform[] Muros = new Transform[3];
    /// <summary>
    /// Holds the pool for the "aleatorios" type. Each draw removes its entry, so random slots
    /// within one wall never draw the same pool entry twice.
    /// </summary>
    private List<Nivel.TipoMuro> listaAleatorios = new List<Nivel.TipoMuro>();


   

    /// <summary>
    /// Must be called before the wall is used. It reads the level at juego.numNivelActual, which
    /// must be a valid index into juego.niveles.
    /// </summary>
    public void Inicializar(Juego juego, Transform jugador)
    {
        listaAleatorios.Add(Nivel.TipoMuro.normal);
        listaAleatorios.Add(Nivel.TipoMuro.abrirPiernas);
        listaAleatorios.Add(Nivel.TipoMuro.normal_abrirPiernas);
        listaAleatorios.Add(Nivel.TipoMuro.solido);
        listaAleatorios.Add(Nivel.TipoMuro.saltar);
        listaAleatorios.Add(Nivel.TipoMuro.girado);    
        _juego = juego;
        _rootJugador = jugador.parent;
        _jugador = jugador;
        _nivelActual = _juego.niveles[_juego.numNivelActual];

        _tiposMuro.Add(_nivelActual.tipoMuroIzq);
        _tiposMuro.Add(_nivelActual.tipoMuroCentro);
        _tiposMuro.Add(_nivelActual.tipoMuroDer);

        //para hacer que los muro de la izquierda y derecha se muevan en forma alterna
        if (_nivelActual.posAleatoria)
            _tiposMuro = _juego.ShuffleList(_tiposMuro);
        CrearMurosNivel();
    }

    /// <summary>
    /// Slot 0 is shifted by +width on x, slot 1 stays at 0, and slot 2 is shifted by -width. The
    /// width is the size.x of the BoxCollider on the solid-wall prefab. The wall then takes the y
    /// rotation of the player's root.
    /// </summary>
    private void CrearMurosNivel() //Aqui es donde va lo de los 3 tipos de muros
    {     
        Muros[0] = CrearMuro(_tiposMuro[0], new Vector3(muroSolidoPrefab.GetComponent<BoxCollider>().size.x, 0, 0));
        Muros[1] = CrearMuro(_tiposMuro[1], new Vector3(0, 0, 0));
        Muros[2] = CrearMuro(_tiposMuro[2], new Vector3(-muroSolidoPrefab.GetComponent<BoxCollider>().size.x, 0, 0));
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, _rootJugador.transform.localEulerAngles.y, transform.localEulerAngles.z);
    }

    /// <summary>
    /// Resolves the piece's type, instantiates its parts at this wall's position, and records their
    /// prefab indices. It then offsets the container by offsetMuro and parents it to this wall.
    /// Types that match no branch yield an empty container.
    /// </summary>
    private Transform CrearMuro(Nivel.TipoMuro tipoMuro, Vector3 offsetMuro)
    {

        var muro = new GameObject("Muro_" + tipoMuro);
        Transform muroTransform = muro.transform;

        if (tipoMuro == Nivel.TipoMuro.aleatorios)
        {
            var i = Random.Range(0, listaAleatorios.Count);
            tipoMuro = listaAleatorios[i];
            listaAleatorios.RemoveAt(i);
        }

        // A normal_abrirPiernas type becomes normal or abrirPiernas with roughly even odds.
        // Because this runs after the random draw, a drawn normal_abrirPiernas can end up matching
        // another slot's type.
        if (tipoMuro == Nivel.TipoMuro.normal_abrirPiernas)
            tipoMuro = Random.value > 0.5f ? Nivel.TipoMuro.normal : Nivel.TipoMuro.abrirPiernas;

        if (tipoMuro == Nivel.TipoMuro.normal)
        {
            // Indices 0 to 3 select the left arm, right arm, left foot and right foot.
            // Random.Range with ints excludes its upper bound, so numManos and numPies must not
            // exceed the lengths of the prefab arrays. Index 4 stays 0.
            int[] m = new int[5];
            m[0] = Random.Range(0, _nivelActual.numManos);
            m[1] = Random.Range(0, _nivelActual.numManos);
            m[2] = Random.Range(0, _nivelActual.numPies);
            m[3] = Random.Range(0, _nivelActual.numPies);
            GameObject brazoIzqMuro = brazoIzq[m[0]];
            GameObject brazoDerMuro = brazoDer[m[1]];
            GameObject pieIzqMuro = pieIzq[m[2]];
            GameObject pieDerMuro = pieDer[m[3]];
            indiceMuros.Add(m);

            //Instantiate Manos y pies en posicion            
            var brazoIzquierdo = Instantiate(brazoIzqMuro, transform.position, brazoIzqMuro.transform.rotation) as GameObject;
            var brazoDerecho = Instantiate(brazoDerMuro, transform.position, brazoDerMuro.transform.rotation) as GameObject;
            var pieIzquierdo = Instantiate(pieIzqMuro, transform.position, pieIzqMuro.transform.rotation) as GameObject;
            var pieDerecho = Instantiate(pieDerMuro, transform.position, pieDerMuro.transform.rotation) as GameObject;
            brazoIzquierdo.GetComponent<TriggerMuro>().Inicializar(_jugador, this, brazoIzqMuro, muroTransform);
            brazoDerecho.GetComponent<TriggerMuro>().Inicializar(_jugador, this, brazoDerMuro, muroTransform);
            pieIzquierdo.GetComponent<TriggerMuro>().Inicializar(_jugador, this, pieIzqMuro, muroTransform);
            pieDerecho.GetComponent<TriggerMuro>().Inicializar(_jugador, this, pieDerMuro, muroTransform);
        }
        if (tipoMuro == Nivel.TipoMuro.abrirPiernas)
        {
            // Uses -1 in the foot positions to mark that this piece has arms but no feet.
            int[] m = new int[4];
            m[0] = Random.Range(0, _nivelActual.numManos);
            m[1] = Random.Range(0, _nivelActual.numManos);
            m[2] = -1;
            m[3] = -1;
            indiceMuros.Add(m);
            GameObject brazoIzqMuro = brazoIzq[m[0]];
            GameObject brazoDerMuro = brazoDer[m[1]];

            var brazoIzquierdo = Instantiate(brazoIzqMuro, transform.position + _offsetMuroAbajo,
                brazoIzqMuro.transform.rotation) as GameObject;
            var brazoDerecho = Instantiate(brazoDerMuro, transform.position + _offsetMuroAbajo,
                brazoDerMuro.transform.rotation) as GameObject;
            // Places the upper block above the piece by the arm height plus the gap height. For
            // example, a 2-unit arm and a 1-unit gap put it 3 units up.
            float offsetY = brazoDerecho.renderer.bounds.size.y + muroAbrirPiernas.renderer.bounds.size.y;
            var muroOffset = Instantiate(muroOffsetPrefab, transform.position + new Vector3(0, offsetY, 0),
                brazoDerMuro.transform.rotation) as GameObject;
            muroOffset.GetComponent<TriggerMuro>().Inicializar(_jugador, this, muroOffsetPrefab, muroTransform);

            var murito = Instantiate(muroAbrirPiernas, transform.position, muroAbrirPiernas.transform.rotation) as GameObject;
            brazoIzquierdo.GetComponent<TriggerMuro>().Inicializar(_jugador, this, brazoIzqMuro, muroTransform);
            brazoDerecho.GetComponent<TriggerMuro>().Inicializar(_jugador, this, brazoDerMuro, muroTransform);
            murito.GetComponent<TriggerMuro>().Inicializar(_jugador, this, muroAbrirPiernas, muroTransform);

        }
        if (tipoMuro == Nivel.TipoMuro.girado)
        {
            // Index 0 selects the rotated-wall prefab, and -2 fills the other positions as this
            // type's marker.
            int[] m = new int[4];
            m[0] = Random.Range(0, murosGirados.Length);
            m[1] = -2;
            m[2] = -2;
            m[3] = -2;
            indiceMuros.Add(m);

            var muroGiradoPrefab = murosGirados[m[0]];
            var miHoyo = Instantiate(muroGiradoPrefab, transform.position, muroGiradoPrefab.transform.rotation) as GameObject;
            miHoyo.GetComponent<TriggerMuro>().Inicializar(_jugador, this, muroGiradoPrefab, muroTransform);

            // About 40% of the time the hole is flipped 180° about z. In that case a GirarDerecha
            // tutorial becomes GirarIzquierda; otherwise a GirarIzquierda tutorial becomes
            // GirarDerecha, so the hint matches the direction shown.
            if (Random.value > 0.6)
            {
                miHoyo.transform.Rotate(0, 0, 180);
                if (_nivelActual.tutorial != ManejadorTutorial.TipoTutorial.Nulo && _nivelActual.tutorial == ManejadorTutorial.TipoTutorial.GirarDerecha)
                    _nivelActual.tutorial = ManejadorTutorial.TipoTutorial.GirarIzquierda;
            }
            else
            {
                if (_nivelActual.tutorial != ManejadorTutorial.TipoTutorial.Nulo && _nivelActual.tutorial == ManejadorTutorial.TipoTutorial.GirarIzquierda)
                    _nivelActual.tutorial = ManejadorTutorial.TipoTutorial.GirarDerecha;
            }


        }
        if (tipoMuro == Nivel.TipoMuro.solido)
        {

            // A solid piece records four zeros.
            int[] m = new int[4];
            m[0] = 0;
            m[1] = 0;
            m[2] = 0;
            m[3] = 0;
            indiceMuros.Add(m);
            CrearMuroSolido(transform.position, muroTransform);
        }
        if (tipoMuro == Nivel.TipoMuro.saltar)
        {
            CrearMuroSalto(transform.position, muroTransform);
        }

        // Each piece that is built re-arms the wall, so a new row can report again.
        _muroActivo = true;
        muro.transform.Translate(offsetMuro);
        muro.transform.parent = transform;
        return muro.transform;
    }

    private GameObject CrearMuroSalto(Vector3 posicion, Transform muro)
    {

        var muroInstanciado = Instantiate(muroSalto, posicion, muroSalto.transform.rotation) as GameObject;
        muroInstanciado.GetComponent<TriggerMuro>().Inicializar(_jugador, this, muroSalto, muro);
        return muroInstanciado;
    }

    private GameObject CrearMuroSolido(Vector3 posicion, Transform muro)
    {
        var muroInstanciado = Instantiate(muroSolidoPrefab, posicion, muroSolidoPrefab.transform.rotation) as GameObject;
        muroInstanciado.GetComponent<TriggerMuro>().Inicializar(_jugador, this, muroSolidoPrefab, muro);
        return muroInstanciado;
    }

    private GameObject CrearAcelerador(Vector3 posicion)
    {
        var aceleradorInstanciado = Instantiate(aceleradorPrefab, posicion, transform.rotation) as GameObject;
        aceleradorInstanciado.transform.parent = transform;
        return aceleradorInstanciado;
    }

    public void AcelerarMuro()
    {
    }

    /// <summary>
    /// Only the first contact while the wall is armed calls Juego.TocoPersonaje. Later calls just
    /// disarm the wall and schedule destruction again after one second.
    /// </summary>
    public void TocoPersonaje()
    {
        if (_muroActivo)
            _juego.TocoPersonaje();
        _muroActivo = false;
        Destroy(gameObject,1);
    }

    /// <summary>
    /// Passes destruir and the displacement, which defaults to 23, to Juego.PasoMuro only if the
    /// wall is still armed, and then destroys the wall at once.
    /// </summary>
    public void TocoFinalCarrera(bool destruir, int _desplazamientoMuro=23)
    {
        if (_muroActivo)
        {         
            _juego.PasoMuro(destruir, _desplazamientoMuro);
        }
        _muroActivo = false;     
        Destroy(gameObject);       
    }
}
