/*
 * Serializable per-limb data: IK goal, nested limbs, collider points, and hidden runtime state for
 * the nearest collider and IK positions.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Extremidad
{
	public IkGoal ikGoal;
	[HideInInspector]
	public Dictionary<AvatarIKGoal, Extremidad> dictExtraExtremidades = new Dictionary<AvatarIKGoal, Extremidad>();
	public Extremidad[] extraExtremidades;
	public GameObject colliderGo;
	public Transform[] colliderPuntos;
	[HideInInspector]
	public Transform colliderCercano;
	[HideInInspector]
	public int indiceColliderCercano;
	[HideInInspector]
	public bool usarAnimacion = true;
	[HideInInspector]
	public Vector3 posicionIk;
	[HideInInspector]
	public Vector3 ultimaPosicionIk;
}
