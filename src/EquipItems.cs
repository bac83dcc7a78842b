using System;
using UnityEngine;

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	public EquipItems()
	{
	}

	/// <summary>
	/// A null or empty list equips nothing. The script removes itself either way, so it runs only
	/// once.
	/// </summary>
	private void Start()
	{
		if (this.itemIDs != null && (int)this.itemIDs.Length > 0)
		{
			InvEquipment component = base.GetComponent<InvEquipment>();
			if (component == null)
			{
				component = base.gameObject.AddComponent<InvEquipment>();
			}
			// Random.Range with ints excludes the upper bound, so quality falls in 0 to 11.
			int num = 12;
			int length = (int)this.itemIDs.Length;
			for (int i = 0; i < length; i++)
			{
				int num1 = this.itemIDs[i];
				InvBaseItem invBaseItem = InvDatabase.FindByID(num1);
				// An unknown ID is logged and skipped, and the other items are still equipped.
				if (invBaseItem == null)
				{
					UnityEngine.Debug.LogWarning(string.Concat("Can't resolve the item ID of ", num1));
				}
				else
				{
					InvGameItem invGameItem = new InvGameItem(num1, invBaseItem)
					{
						quality = (InvGameItem.Quality)UnityEngine.Random.Range(0, num),
						itemLevel = NGUITools.RandomRange(invBaseItem.minItemLevel, invBaseItem.maxItemLevel)
					};
					component.Equip(invGameItem);
				}
			}
		}
		UnityEngine.Object.Destroy(this);
	}
}
