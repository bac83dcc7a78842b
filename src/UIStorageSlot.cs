/*
 * Binds an item slot widget to one numbered storage slot, reading and replacing items through
 * UIItemStorage.
 */
using System;
using UnityEngine;

[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
	public UIItemStorage storage;

	public int slot;

	protected override InvGameItem Replace(InvGameItem item)
	{
		// With no storage set, the offered item is returned, so nothing is taken.
		return (this.storage == null ? item : this.storage.Replace(this.slot, item));
	}

	protected override InvGameItem observedItem
	{
		get
		{
			return (this.storage == null ? null : this.storage.GetItem(this.slot));
		}
	}
}
