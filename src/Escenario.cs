/*
 * Serializable data for one scenario: a level name, a floor material and two arrays of prop
 * prefabs.
 */
using System;
using UnityEngine;

[Serializable]
public class Escenario
{
    public string nombreNivel;

    public Material materialPiso;

    public GameObject[] prefabProp;

    public GameObject[] prefabPropExterno;
}
