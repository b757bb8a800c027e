using System;

public class ScenesLogic
{
    public void QuitGame() { throw new NotImplementedException(); }
}
