/*
 * Drives player animation state changes through integer hashes instead of strings. Awake hashes
 * the two parameter names and the listed state names. It then regroups the flat transition list
 * from the Inspector into dicTransiciones, keyed first by start-state hash and then by end-state
 * hash. TransicionAEstado looks up a pair through TransicionDataParaEstados and, if found, writes
 * that pair's trigger value into the transition parameter, leaving the Animator graph to perform
 * the change. The other two methods set any parameter by hash.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AnimatorJugador : MonoBehaviour
{
    [Serializable]
    public class TransicionAnimatorList
    {
        public string estadoInicio;

        public int hashEstadoInicio;

        public string estadoFin;

        public int hashEstadoFin;

        public float triggerTransicion;
    }

    /// <summary>
    /// All transitions leaving one start state, indexed by end-state hash.
    /// </summary>
    public class TransicionAnimatorDict
    {
        public string estadoInicio;

        public int hashEstadoInicio;

        public Dictionary<int, TransicionAnimatorData> transiciones;
    }

    public class TransicionAnimatorData
    {
        public string estadoFin;

        public int hashEstadoFin;

        public float triggerTransicion;
    }

    public const string ESTADO_SALTO = "Base.salto";

    public const string ESTADO_FRENTE = "Base.frente";

    public const string ESTADO_CAER = "Base.caer";

    public const string ESTADO_SUBIR = "Base.subir";

    public const string ESTADO_ABAJO = "Base.abajo";

    public const string ESTADO_GIRADO_DERECHA = "Base.giradoDerecha";

    public const string ESTADO_GIRADO_IZQUIERDA = "Base.giradoIzquierda";

    public const string ESTADO_DOBLADO_DERECHA = "Base.dobladoDerecha";

    public const string ESTADO_DOBLADO_IZQUIERDA = "Base.dobladoIzquierda";

    public const string ESTADO_DISPARAR = "Base.disparo";

    public Animator animator;

    public string parametroTransicion;

    /// <summary>
    /// Derived in Awake from parametroTransicion, so it is hidden from the Inspector.
    /// </summary>
    [HideInInspector]
    public int hashTransicion;

    public string parametroDireccionCurva;

    [HideInInspector]
    public int hashDireccionCurva;

    public List<string> listaEstados;

    public Dictionary<string, int> hashesEstados;

    public List<TransicionAnimatorList> listaTransiciones;

    public Dictionary<int, TransicionAnimatorDict> dicTransiciones;

    public AnimatorJugador()
    {
        listaEstados = new List<string>();
        hashesEstados = new Dictionary<string, int>();
        listaTransiciones = new List<TransicionAnimatorList>();
        dicTransiciones = new Dictionary<int, TransicionAnimatorDict>();
    }

    public void Awake()
    {
        hashTransicion = Animator.StringToHash(parametroTransicion);
        hashDireccionCurva = Animator.StringToHash(parametroDireccionCurva);
        hashesEstados.Clear();
        // A repeated name in listaEstados makes Add throw here.
        for (int i = listaEstados.Count - 1; i >= 0; i--)
        {
            hashesEstados.Add(listaEstados[i], Animator.StringToHash(listaEstados[i]));
        }
        for (int j = listaTransiciones.Count - 1; j >= 0; j--)
        {
            TransicionAnimatorList transicionAnimatorList = listaTransiciones[j];
            TransicionAnimatorDict transicionesInicio;
            // The hashes come from the list entries as stored, not from hashing the state names,
            // so they must match the Animator's hashes for those states.
            if (!dicTransiciones.TryGetValue(transicionAnimatorList.hashEstadoInicio, out transicionesInicio))
            {
                transicionesInicio = new TransicionAnimatorDict();
                transicionesInicio.estadoInicio = transicionAnimatorList.estadoInicio;
                transicionesInicio.hashEstadoInicio = transicionAnimatorList.hashEstadoInicio;
                transicionesInicio.transiciones = new Dictionary<int, TransicionAnimatorData>();
                dicTransiciones.Add(transicionesInicio.hashEstadoInicio, transicionesInicio);
            }
            TransicionAnimatorData transicionAnimatorData = new TransicionAnimatorData();
            transicionAnimatorData.estadoFin = transicionAnimatorList.estadoFin;
            transicionAnimatorData.hashEstadoFin = transicionAnimatorList.hashEstadoFin;
            transicionAnimatorData.triggerTransicion = transicionAnimatorList.triggerTransicion;
            // A second entry with the same start and end hashes makes Add throw.
            transicionesInicio.transiciones.Add(transicionAnimatorList.hashEstadoFin, transicionAnimatorData);
        }
    }

    public bool TransicionAEstado(int hashEstadoInicio, int hashEstadoFin)
    {
        TransicionAnimatorData transicionAnimatorData = TransicionDataParaEstados(hashEstadoInicio, hashEstadoFin);
        bool result = transicionAnimatorData != null;
        if (result)
        {
            // The float trigger is truncated to an int, so a stored 2.7 sends 2.
            animator.SetInteger(hashTransicion, (int)transicionAnimatorData.triggerTransicion);
            return result;
        }
        // A missing pair only logs and returns false, leaving the Animator parameter unchanged.
        Debug.LogError("No existe Transicion de estado " + hashEstadoInicio + " a " + hashEstadoFin);
        return result;
    }

    public TransicionAnimatorData TransicionDataParaEstados(int hashEstadoInicio, int hashEstadoFin)
    {
        TransicionAnimatorDict transicionesInicio = null;
        TransicionAnimatorData transicionData = null;
        // Both lookups must succeed; otherwise the result is null.
        if (dicTransiciones.TryGetValue(hashEstadoInicio, out transicionesInicio) && transicionesInicio.transiciones.TryGetValue(hashEstadoFin, out transicionData))
        {
            return transicionData;
        }
        return null;
    }

    public void ParametroAnimatorInt(int hash, int valor)
    {
        animator.SetInteger(hash, valor);
    }

    public void ParametroAnimatorFloat(int hash, float valor)
    {
        animator.SetFloat(hash, valor);
    }
}
