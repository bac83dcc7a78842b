using System;
using UnityEngine;

[AddComponentMenu("NGUI/Examples/Item Attachment Point")]
public class InvAttachmentPoint : MonoBehaviour
{
	public InvBaseItem.Slot slot;

	private GameObject mPrefab;

	private GameObject mChild;

	public InvAttachmentPoint()
	{
	}

	/// <summary>
	/// Attaching the same prefab again keeps the current child. A null prefab only removes it.
	/// </summary>
	public GameObject Attach(GameObject prefab)
	{
		if (this.mPrefab != prefab)
		{
			this.mPrefab = prefab;
			if (this.mChild != null)
			{
				UnityEngine.Object.Destroy(this.mChild);
			}
			if (this.mPrefab != null)
			{
				Transform transforms = base.transform;
				this.mChild = UnityEngine.Object.Instantiate(this.mPrefab, transforms.position, transforms.rotation) as GameObject;
				Transform vector3 = this.mChild.transform;
				// Parenting keeps the world transform, so the local values are reset afterwards to
				// sit the child exactly on the attachment point.
				vector3.parent = transforms;
				vector3.localPosition = Vector3.zero;
				vector3.localRotation = Quaternion.identity;
				vector3.localScale = Vector3.one;
			}
		}
		return this.mChild;
	}
}
