using System;

public class MissionPopup
{
    public static void ShowPopup(LevelConfigAbstract level, Action onStart) { throw new NotImplementedException(); }
}
