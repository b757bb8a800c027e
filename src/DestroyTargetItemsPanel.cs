/*
 * Creates one TargetItem child for each of the level's target candies on the first Sync, then only
 * refreshes those children on later calls. Each child gets its ItemCount, this panel, and its
 * index and the total so it can place itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class DestroyTargetItemsPanel : MonoBehaviour
{
    private List<TargetItem> items;

    public void Sync()
    {
        // The targets are read only on the first call. An empty target list gives an empty items
        // list, so later Sync calls do nothing.
        if (items == null)
        {
            items = new List<TargetItem>();
            List<ItemCount> targetCandies = The.level.TargetCandies;
            int total = targetCandies.Count;
            int counter = 0;
            foreach (ItemCount itemCount in targetCandies)
            {
                TargetItem item = NGUITools.AddChild(gameObject, GameGuiJelly.instance.targetItemPrefab.gameObject).GetComponent<TargetItem>();
                item.SetItemCount(itemCount, gameObject);
                item.SetPosition(counter, total);
                items.Add(item);
                counter++;
            }
        }
        else
        {
            foreach (TargetItem item in items)
            {
                item.Sync();
            }
        }
    }
}
