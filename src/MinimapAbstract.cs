/*
 * Base for the minimap a popup fills with a level's config.
 */
using UnityEngine;

public abstract class MinimapAbstract : MonoBehaviour
{
    internal abstract void SetLevelConfig(LevelConfigAbstract levelConfig);
}
