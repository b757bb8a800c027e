/// <summary>How the game's windows look: whether popup backgrounds fade in and out.</summary>
public class GuiSettings
{
    private static readonly GuiSettings instance = new GuiSettings();

    public bool backgroundAlphaAnimation = true;

    public static GuiSettings GetInstance()
    {
        return instance;
    }

    public static bool HasBackgroundAlphaAnimation()
    {
        return instance.backgroundAlphaAnimation;
    }
}
