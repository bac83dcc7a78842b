/*
 * Holds one avatar IK goal, its bone, its runtime weight and an update flag.
 */
using UnityEngine;

public class IkGoal : MonoBehaviour 
{
	public AvatarIKGoal ikGoal;	
	public Transform hueso;
	
	[HideInInspector]
	public bool actualizado;
	
	[HideInInspector]
	public float ikWeight;
}
