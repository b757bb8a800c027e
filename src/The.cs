/// <summary>The global state: the running game, its level, the player's progress and the setup.</summary>
public static class The
{
    public static GameLogicAbstract gameLogicAbstract;
    public static LevelConfigAbstract levelAbstract;
    public static LevelConfigAbstract nextLevel;
    public static Progress progress;
    public static GameKind gameKind;
    public static GlobalSetup setup;
    public static ScenesLogic scenesLogic;

    public static GameLogic gameLogic { get { return gameLogicAbstract as GameLogic; } }
    public static LevelConfig level { get { return levelAbstract as LevelConfig; } }
}
