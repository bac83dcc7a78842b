// Stand-in for the NGUI plug-in: the inventory example classes (item databases, items, equipment,
// storage and the slots that swap items with the one in hand).
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class InvBaseItem
{
	public enum Slot { None, Weapon, Shield, Body, Shoulders, Bracers, Boots, Trinket }

	// The item's number inside its database.
	public int id16;
	public string name;
	public Slot slot = Slot.None;
	public int minItemLevel = 1;
	public int maxItemLevel = 50;
	// The prefab shown at the attachment point of the slot while the item is equipped.
	public GameObject attachment;
}

public class InvGameItem
{
	public enum Quality { Broken, Cursed, Damaged, Worn, Sturdy, Polished, Improved, Crafted, Superior, Enchanted, Epic, Legendary }

	public Quality quality = Quality.Sturdy;
	public int itemLevel = 1;
	int mBaseItemID;
	InvBaseItem mBaseItem;

	public InvGameItem(int id, InvBaseItem bi)
	{
		mBaseItemID = id;
		mBaseItem = bi;
	}

	public int baseItemID { get { return mBaseItemID; } }

	public InvBaseItem baseItem
	{
		get
		{
			if (mBaseItem == null) mBaseItem = InvDatabase.FindByID(mBaseItemID);
			return mBaseItem;
		}
	}

	public string name { get { return baseItem == null ? null : quality + " " + baseItem.name; } }
}

public class InvDatabase : MonoBehaviour
{
	static readonly List<InvDatabase> mList = new List<InvDatabase>();

	// Every enabled database.
	public static List<InvDatabase> list { get { return mList; } }

	// An item's full ID is the database's ID in the high 16 bits and the item's id16 in the low ones.
	public int databaseID;
	public List<InvBaseItem> items = new List<InvBaseItem>();

	void OnEnable()
	{
		if (!mList.Contains(this)) mList.Add(this);
	}

	void OnDisable()
	{
		mList.Remove(this);
	}

	public static InvBaseItem FindByID(int id32)
	{
		int dbID = id32 >> 16;
		int id16 = id32 & 0xFFFF;
		foreach (InvDatabase db in mList)
		{
			if (db.databaseID != dbID) continue;
			foreach (InvBaseItem item in db.items)
			{
				if (item != null && item.id16 == id16) return item;
			}
		}
		return null;
	}
}

public class InvEquipment : MonoBehaviour
{
	InvGameItem[] mItems;

	// One entry per slot after None, empty ones null; null until something is equipped.
	public InvGameItem[] equippedItems { get { return mItems; } }

	public InvGameItem Equip(InvGameItem item)
	{
		if (item == null) return null;
		if (item.baseItem == null)
		{
			Debug.LogWarning("Can't resolve the item ID of " + item.baseItemID);
			return item;
		}
		return Replace(item.baseItem.slot, item);
	}

	// Puts the item in the slot (null empties it) and returns what was there. An item made for
	// another slot is not taken: it comes back.
	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
	{
		InvBaseItem baseItem = item != null ? item.baseItem : null;
		if (slot == InvBaseItem.Slot.None)
		{
			if (item != null) Debug.LogWarning("Can't equip \"" + item.name + "\" because it doesn't specify an item slot");
			return item;
		}
		if (baseItem != null && baseItem.slot != slot) return item;
		if (mItems == null) mItems = new InvGameItem[Enum.GetValues(typeof(InvBaseItem.Slot)).Length - 1];

		InvGameItem prev = mItems[(int)slot - 1];
		mItems[(int)slot - 1] = item;

		foreach (InvAttachmentPoint point in GetComponentsInChildren<InvAttachmentPoint>())
		{
			if (point.slot == slot) point.Attach(baseItem != null ? baseItem.attachment : null);
		}
		return prev;
	}

	public InvGameItem GetItem(InvBaseItem.Slot slot)
	{
		if (slot == InvBaseItem.Slot.None || mItems == null) return null;
		return mItems[(int)slot - 1];
	}
}

public class UIItemStorage : MonoBehaviour
{
	public int maxItemCount = 8;
	List<InvGameItem> mItems = new List<InvGameItem>();

	// One entry per slot, empty ones null.
	public List<InvGameItem> items
	{
		get
		{
			while (mItems.Count < maxItemCount) mItems.Add(null);
			return mItems;
		}
	}

	public InvGameItem GetItem(int slot)
	{
		return slot >= 0 && slot < items.Count ? mItems[slot] : null;
	}

	// Puts the item in the slot and returns what was there; a slot past the end keeps nothing, so
	// the item comes back.
	public InvGameItem Replace(int slot, InvGameItem item)
	{
		if (slot < 0 || slot >= maxItemCount) return item;
		InvGameItem prev = items[slot];
		mItems[slot] = item;
		return prev;
	}
}

public abstract class UIItemSlot : MonoBehaviour
{
	// The item in hand, picked up from one slot and put down in another.
	public static InvGameItem mDraggedItem;

	protected abstract InvGameItem observedItem { get; }
	protected abstract InvGameItem Replace(InvGameItem item);

	// A click puts the item in hand into the slot and takes the slot's item into the hand; with
	// nothing in hand it picks the slot's item up. A slot that refuses the item gives it back.
	void OnClick()
	{
		if (mDraggedItem != null || observedItem != null) mDraggedItem = Replace(mDraggedItem);
	}
}
