/*
 * On click, equips the linked InvEquipment with a random item from the first database. The item
 * gets a random quality and level. Nothing happens if no equipment is set or that database has no
 * items.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	private void OnClick()
	{
		if (this.equipment == null)
		{
			return;
		}
		List<InvBaseItem> items = InvDatabase.list[0].items;
		if (items.Count == 0)
		{
			return;
		}
		int qualityCount = 12;
		int index = UnityEngine.Random.Range(0, items.Count);
		InvBaseItem item = items[index];
		// The database ID is shifted left 16 bits and added to id16, so database 1 with item 5
		// gives ID 65541.
		InvGameItem invGameItem = new InvGameItem((InvDatabase.list[0].databaseID << 16) + item.id16, item)
		{
			quality = (InvGameItem.Quality)UnityEngine.Random.Range(0, qualityCount),
			itemLevel = NGUITools.RandomRange(item.minItemLevel, item.maxItemLevel)
		};
		this.equipment.Equip(invGameItem);
	}
}
