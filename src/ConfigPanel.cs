using UnityEngine;

/// <summary>A settings panel whose second level (a sub-page) can be hidden again.</summary>
public class ConfigPanel : MonoBehaviour
{
    public GameObject secondLevel;

    public void HideSecondLevel(bool animate)
    {
        if (secondLevel != null)
            NGUITools.SetActive(secondLevel, false);
    }
}
