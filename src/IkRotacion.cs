/*
 * A variant of Ik that turns the collider parent each frame to the player's rotation plus rotacion
 * around Y.
 */
using UnityEngine;

public class IkRotacion : Ik 
{
	public float rotacion;
	
	public void Update()
	{
		padreCollidersIk.transform.rotation = jugadorTransform.rotation * Quaternion.Euler(0, rotacion, 0); 
	}
}
