using UnityEngine;

/// <summary>The prefabs the board and the editor build their objects from.</summary>
public class GamePrefabs : MonoBehaviour
{
    public static GamePrefabs instance;
    public Transform linePrefab;
    public GameObject bonusEffect;
    public GameObject[] harvest;
    public Corners corners;
    public GameObject cagePrefab;
    public GameObject passable;
    public GameObject notPassable;
    public GameObject available;
    public GameObject Collector;
    public GameObject chocolate;
    public GameObject[] playingObjectBackPrefab;
    public GameObject[] cells;

    private void Awake()
    {
        instance = this;
    }

    public GameObject GetPrefab(CellKind cellKind, bool forEditor)
    {
        return Utils.GetArrayElement(cells, (int) cellKind, false);
    }

    public GameObject GetPrefab(ItemKind itemKind, ColorKind color, bool forEditor)
    {
        return PrefabLibrary.Get(itemKind, color);
    }

    /// <summary>There are no textures made for the editor here: it renders one from the prefab.</summary>
    public Texture2D GetEditorTexture(ItemKind itemKind, ColorKind color, bool forEditor)
    {
        return null;
    }
}
