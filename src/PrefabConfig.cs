using System;
using UnityEngine;

/// <summary>The prefab of one item kind, for one colour or (Random) for every colour.</summary>
[Serializable]
public class PrefabConfig
{
    public ItemKind itemKind;
    public ColorKind color;
    public GameObject prefab;
}
