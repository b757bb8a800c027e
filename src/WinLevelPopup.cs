using System;

public class WinLevelPopup
{
    public static void ShowPopup(Action onClose) { throw new NotImplementedException(); }
}
