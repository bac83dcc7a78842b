/*
 * On Start, builds an item for each configured ID that resolves in InvDatabase, gives it a random
 * quality and level, and equips it, adding an InvEquipment component if the object lacks one. It
 * then destroys this component, so the setup runs only once per object.
 */
using System;
using UnityEngine;

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	private void Start()
	{
		if (this.itemIDs != null && this.itemIDs.Length > 0)
		{
			InvEquipment equipment = base.GetComponent<InvEquipment>();
			if (equipment == null)
			{
				equipment = base.gameObject.AddComponent<InvEquipment>();
			}
			// The integer Random.Range excludes its upper bound, so quality values 0 through 11
			// are drawn.
			int qualityCount = 12;
			for (int i = 0; i < this.itemIDs.Length; i++)
			{
				int id = this.itemIDs[i];
				InvBaseItem invBaseItem = InvDatabase.FindByID(id);
				if (invBaseItem == null)
				{
					UnityEngine.Debug.LogWarning(string.Concat("Can't resolve the item ID of ", id));
				}
				else
				{
					InvGameItem invGameItem = new InvGameItem(id, invBaseItem)
					{
						quality = (InvGameItem.Quality)UnityEngine.Random.Range(0, qualityCount),
						itemLevel = NGUITools.RandomRange(invBaseItem.minItemLevel, invBaseItem.maxItemLevel)
					};
					equipment.Equip(invGameItem);
				}
			}
		}
		UnityEngine.Object.Destroy(this);
	}
}
