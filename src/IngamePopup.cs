using System;
using UnityEngine;

public class IngamePopup : MonoBehaviour
{
    public WindowBackgroundCloser windowBackgroundCloser;

    public void Close() { throw new NotImplementedException(); }
    public static bool PopupsShown() { throw new NotImplementedException(); }
}
