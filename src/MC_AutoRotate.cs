/*
 * Spins the object each frame at rotation degrees per second.
 */
using UnityEngine;

public class MC_AutoRotate : MonoBehaviour
{
    public Vector3 rotation;

    private void Update()
    {
        base.transform.Rotate(this.rotation * Time.deltaTime);
    }
}
