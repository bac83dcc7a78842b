/*
 * Serializable data for one section, holding its model, geometry values and a TipoFinSeccion that
 * says how the section ends.
 */
using System;
using UnityEngine;

[Serializable]
public class Seccion
{
    public enum TipoFinSeccion
    {
        Derecha,
        Giro,
        Ascensor
    }

    public string nombre;

    public TipoFinSeccion tipo;

    public GameObject modelo;

    public Vector3 angulo;

    public float radio;

    public int numNivel;

    public GameObject piso;

    public int signo;

    public GameObject tunel;
}
