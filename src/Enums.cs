/*
 * Declares the kinds shared by cells, candies, boosters, goals, campaigns, wealth and the level
 * editor. ColorKind Random (0) means no fixed colour: a filled cell picks one, and the editor's
 * random row draws from 1 to the colour count, so 4 colours gives Red to Yellow. An unknown name
 * in level JSON logs a parse error and leaves the field at its default.
 */
using System;

// The project's enums. Names are parsed and written by name in the level and server JSON, and
// used in sprite names and localization keys.

public enum ColorKind { Random = 0, Red = 1, Green = 2, Blue = 3, Yellow = 4, Purple = 5, Orange = 6 }

public enum ItemKind
{
    /// <summary>
    /// None means nothing to place, and Cell.FillCandy returns without making a candy.
    /// </summary>
    None = 0, Normal, Cage, Bomb, Key, Lock, Harvest, VericalEffect, HorizontalEffect, QuadEffect,
    StarEffect, Creme, Creme2, Chocolate, NonEmpty, SpecialFollow
}

/// <summary>
/// Jelly2 lays jelly of two layers, Jelly of one. Chocolate makes the cell start with chocolate.
/// </summary>
public enum CellKind { Normal, Jelly, Jelly2, Chocolate, MovingJelly }

public enum BurnKind { Direct, Splash }

[Flags]
public enum BurnEffect
{
    None = 0, Vertical = 1, Horizontal = 2, Quad = 4, X = 8, Stop = 16,
    /// <summary>
    /// Star combines three flags: Vertical, Horizontal and X, so 1 + 2 + 8 = 11.
    /// </summary>
    Star = Vertical | Horizontal | X
}

public enum FallDirection { Left, Right }

public enum SpellKind { Wiki, TimeFreeze, AddMoves, AddTime, Shuffle, Killer, StarEffect, QuadKiller }

public enum GameKind { SimpleGame, Campaign, Editor, RandomServerLevel }

public enum LostCondition { Bomb, NoPossibleMoves, MovesOut, TimeOut, ManualLost }

public enum WinCondition
{
    None, Scores, DestroyTargetItems, CollectTargetItems, ShowTargetItems, DestroyAllJelly,
    DestroyAllChocolate, DestroyAllMovingJelly
}

public enum Campaign
{
    None = 0, FirstCampaign = 1, SecondCampaign, ThirdCampaign, FourthCampaign, FifthCampaign,
    SixthCampaign, SeventhCampaign, EighthCampaign, NinthCampaign, TenthCampaign, EleventhCampaign
}

public enum CampaignColorKind { Default, Reversed, Shadow, Static }

public enum SpecialEventType { SALE_POPUP }

public enum RewardType { RUBIES }

public enum PurchaseKind { None }

public enum AdType { None }

public enum WealthType { RUBIES, LIVES }

public enum TransactionType { SpendLife, Cheats, Reward, BuySpell }

public enum MusicTrackKind { InGame }

public enum PartnerKind { None }

public enum LevelDifficultyCategory { None }

public enum BrushKind
{
    None, Candy, NoJelly, Jelly, Jelly2, Chocolate, MovingJelly, Cage, Pasable, Available,
    Collector, Empty, Default
}

/// <summary>
/// The editor's mode bar always shows Tutorial, adding it when a subclass leaves it out.
/// </summary>
public enum LevelEditorMode { Palette, Shift, Lives, Tutorial, Options }
