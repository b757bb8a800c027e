/// <summary>
/// Holds one static, writable count, starting at 1.
/// </summary>
public static class ScoresSetup
{
    public static int AddBurnCountToCageForLine = 1;
}
