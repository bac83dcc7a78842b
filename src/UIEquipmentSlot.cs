/*
 * Binds an item slot widget to one equipment slot. It shows the item equipped there and swaps
 * items through InvEquipment.Replace.
 */
using System;
using UnityEngine;

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	public InvEquipment equipment;

	public InvBaseItem.Slot slot;

	protected override InvGameItem Replace(InvGameItem item)
	{
		// With no equipment set, the offered item is handed back unchanged.
		return (this.equipment == null ? item : this.equipment.Replace(this.slot, item));
	}

	protected override InvGameItem observedItem
	{
		get
		{
			return (this.equipment == null ? null : this.equipment.GetItem(this.slot));
		}
	}
}
