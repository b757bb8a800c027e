/// <summary>
/// Static, writable amounts for added moves, added time and a spell's price.
/// </summary>
public static class RubySetup
{
    public static int AddMovesCount = 5;
    public static int AddTimeCount = 15;
    public static int SpellPrice = 30;
}
