using System;

public class GuiSettings
{
    public static GuiSettings GetInstance() { throw new NotImplementedException(); }
    public static bool HasBackgroundAlphaAnimation() { throw new NotImplementedException(); }
}
