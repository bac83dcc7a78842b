/*
 * Camera follow that runs in LateUpdate. Each frame it eases its yaw toward the fixed
 * offsetRotacion angle and its height toward the target's height. It stays distance units back
 * along that yaw and looks at a point offsetHeight above the target.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Smooth Follow")]
public class SmoothFollow : MonoBehaviour
{
    public Transform target;

    public float offsetHeight;

    public float offsetRotacion;

    public float distance;

    public float height;

    public float heightDamping;

    public float rotationDamping;

    public SmoothFollow()
    {
        offsetRotacion = 90f;
        distance = 10f;
        height = 5f;
        heightDamping = 2f;
        rotationDamping = 3f;
    }

    private void LateUpdate()
    {
        if (!target)
        {
            return;
        }
        float wantedRotationAngle = offsetRotacion;
        float wantedHeight = target.position.y + height + offsetHeight;
        float currentRotationAngle = base.transform.eulerAngles.y;
        float currentHeight = base.transform.position.y;
        // Damping times deltaTime is the fraction of the gap closed per frame; with
        // rotationDamping 3 and a 0.02 s frame, 6% of the remaining angle is covered.
        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);
        Quaternion rotation = Quaternion.Euler(0f, currentRotationAngle, 0f);
        base.transform.position = target.position;
        base.transform.position -= rotation * Vector3.forward * distance;
        // Only y is eased; x and z follow the target exactly each frame.
        base.transform.position = new Vector3(base.transform.position.x, currentHeight, base.transform.position.z);
        base.transform.LookAt(target.position + new Vector3(0f, offsetHeight, 0f));
    }
}
