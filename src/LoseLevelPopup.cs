using System;

public class LoseLevelPopup
{
    public static void ShowPopup(LostCondition lostCondition, Action afterLose) { throw new NotImplementedException(); }
}
