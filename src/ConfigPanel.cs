using System;
using UnityEngine;

public class ConfigPanel : MonoBehaviour
{
    public void HideSecondLevel(bool animate) { throw new NotImplementedException(); }
}
