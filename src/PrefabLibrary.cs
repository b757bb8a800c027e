using System.Collections.Generic;
using UnityEngine;

/// <summary>The candy prefabs by item kind and colour.</summary>
public static class PrefabLibrary
{
    private static readonly List<PrefabConfig> configs = new List<PrefabConfig>();

    /// <summary>Adds the entries; an entry for a kind and colour already known replaces it.</summary>
    public static void Add(List<PrefabConfig> newConfigs)
    {
        foreach (PrefabConfig config in newConfigs)
        {
            configs.RemoveAll(c => c.itemKind == config.itemKind && c.color == config.color);
            configs.Add(config);
        }
    }

    /// <summary>The prefab for this kind and colour, else the kind's prefab for every colour.</summary>
    public static GameObject Get(ItemKind itemKind, ColorKind color)
    {
        PrefabConfig config = configs.Find(c => c.itemKind == itemKind && c.color == color)
                              ?? configs.Find(c => c.itemKind == itemKind && c.color == ColorKind.Random);
        return config != null ? config.prefab : null;
    }
}
