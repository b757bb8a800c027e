/*
 * The first Sync creates one target item per level target candy, positioned by index across the
 * panel. Every later call only refreshes the items created then.
 */
using System.Collections.Generic;

using Jewelery.Core.EntityObject;

using UnityEngine;

using Jewelery.Model.Candy;

using Jewelery.Match3.Model;

public class ShowTargetItemsPanel : MonoBehaviour
{

	List<TargetItem> items;

	public void Sync()
	{
		if (items == null)
		{
			items = new List<TargetItem>();

			List<ItemCount> list = The.level.TargetCandies;
			int total = list.Count;
			int i = 0;

			foreach (var item in list)
			{
				TargetItem candy = NGUITools.AddChild(gameObject, GameGuiJelly.instance.targetItemPrefab.gameObject).GetComponent<TargetItem>();
				candy.SetItemCount(item, gameObject);
				candy.SetPosition(i, total);
				items.Add(candy);
				i++;
			}
		}
		else
		{
			foreach (var item in items)
			{
				item.Sync();
			}
		}

	}

}
