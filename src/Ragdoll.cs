/*
 * Spawns a ragdoll prefab at the original's pose and copies each bone's local transform from the
 * original, matching bones by name. It then pushes every matched bone that has a Rigidbody with
 * the given force.
 */
using System.Collections.Generic;
using UnityEngine;

public class Ragdoll : MonoBehaviour
{
    public static GameObject InstanciarRagdoll(GameObject prefab,GameObject original, Vector3 fuerza)
    {
        GameObject ragdoll = Instantiate(prefab,
                                  original.transform.position,
                                  original.transform.rotation) as GameObject;

        // Each original bone is removed once it is matched, so bones with duplicate names are
        // paired in order and no original bone is reused.
        List<Transform> huesosPorEmparejar = new List<Transform>(original.transform.GetComponentsInChildren<Transform>());
        Transform[] newChildren = ragdoll.transform.GetComponentsInChildren<Transform>();
        for (int i = 0; i < newChildren.Length; i++)
        {
            Transform match = huesosPorEmparejar.Find(t => t.name == newChildren[i].name);
            if (match != null)
            {
                huesosPorEmparejar.Remove(match);
            }
            else
            {
                // A ragdoll bone with no name match keeps the prefab's pose and receives no force.
                continue;
            }
            newChildren[i].localPosition = match.localPosition;
            newChildren[i].localRotation = match.localRotation;
            newChildren[i].localScale = match.localScale;
            if (newChildren[i].GetComponent<Rigidbody>()!= null)
            {
                newChildren[i].GetComponent<Rigidbody>().AddForce(fuerza);
            }
        }
        // Puts the root back at the original's world position after the local copies.
        ragdoll.transform.position = original.transform.position;
        return ragdoll;
    }
}
