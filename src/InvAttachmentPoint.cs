/*
 * Keeps at most one instance of a prefab parented at this point and replaces it when a different
 * prefab is attached.
 */
using System;
using UnityEngine;

[AddComponentMenu("NGUI/Examples/Item Attachment Point")]
public class InvAttachmentPoint : MonoBehaviour
{
	public InvBaseItem.Slot slot;

	private GameObject mPrefab;

	private GameObject mChild;

	public GameObject Attach(GameObject prefab)
	{
		// Attaching the same prefab again returns the existing child untouched, and a null prefab
		// only destroys the current child.
		if (this.mPrefab != prefab)
		{
			this.mPrefab = prefab;
			if (this.mChild != null)
			{
				UnityEngine.Object.Destroy(this.mChild);
			}
			if (this.mPrefab != null)
			{
				Transform point = base.transform;
				this.mChild = UnityEngine.Object.Instantiate(this.mPrefab, point.position, point.rotation) as GameObject;
				Transform child = this.mChild.transform;
				child.parent = point;
				// Resetting the local transform places the child exactly on the point, whatever
				// transform the prefab was saved with.
				child.localPosition = Vector3.zero;
				child.localRotation = Quaternion.identity;
				child.localScale = Vector3.one;
			}
		}
		return this.mChild;
	}
}
