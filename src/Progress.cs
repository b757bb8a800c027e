/*
 * The player's save data; CreateDefaultSave gives a new player 100 rubies, 5 lives and one of
 * every booster but Wiki.
 */
using System;
using System.Collections.Generic;

/// <summary>The player's saved game: rubies, lives, boosters, best level scores and failures per level.</summary>
public class Progress
{
    public int rubies;
    public int lives;
    public Dictionary<SpellKind, int> boosters = new Dictionary<SpellKind, int>();
    public LevelsStatus levels = new LevelsStatus();
    /// <summary>
    /// Keyed by campaign and level index joined with an underscore.
    /// </summary>
    public Dictionary<string, int> timesFailed = new Dictionary<string, int>();

    public static Progress CreateDefaultSave()
    {
        var progress = new Progress { rubies = 100, lives = 5 };
        foreach (SpellKind spell in Enum.GetValues(typeof(SpellKind)))
        {
            // Wiki gets no entry at all, so it is missing from boosters and counts as not
            // available.
            if (spell != SpellKind.Wiki)
                progress.boosters[spell] = 1;
        }
        return progress;
    }
}
