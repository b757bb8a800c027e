using System;

public static class UIUtils
{
    public static void SetTimeout(Action action, int milliseconds, string name) { throw new NotImplementedException(); }
}
