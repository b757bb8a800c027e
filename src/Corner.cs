/*
 * Serializable group of alternative GameObjects, editable as one Inspector field.
 */
using UnityEngine;

[System.Serializable]
public class Corner {
    public GameObject[] variants;
}
