using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Creates one TargetItem per target candy on the first Sync; later calls only refresh them.
/// </summary>
public class CollectTargetItemsPanel : MonoBehaviour
{
    private List<TargetItem> items;

    public void Sync()
    {
        if (items == null)
        {
            items = new List<TargetItem>();
            List<ItemCount> tests = The.level.TargetCandies;
            int itemCount = tests.Count;
            int counter = 0;
            foreach (ItemCount itemCount1 in tests)
            {
                TargetItem item = NGUITools.AddChild(gameObject, GameGuiJelly.instance.targetItemPrefab.gameObject).GetComponent<TargetItem>();
                item.SetItemCount(itemCount1, gameObject);
                // Passes the total so each item can place itself by index among all targets.
                item.SetPosition(counter, itemCount);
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
