/*
 * Holds references to parts of the player, assigned in the editor, such as the renderer, animator,
 * jetpack objects and feet, so other scripts can reach them through this single component.
 */
using UnityEngine;

public class ReferenciasJugador : MonoBehaviour
{
    public Jugador jugador;
    public GameObject robotJugador;
    public Renderer rendererJugador;

    public GameObject objetoColision;
    public GameObject jetPackEfecto;
    public GameObject jetPackModelo;
    public Transform pieDerecho;
    public Transform pieIzquierdo;
    public Transform robotMovimientoJetPack;
    public GameObject tronco;
    public Animator animator;    
}
