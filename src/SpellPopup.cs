using System;

/// <summary>Offers to use a booster the player owns.</summary>
public class SpellPopup
{
    public static void ShowPopup(SpellKind spell, Action onFinish, bool fromShop = false, bool fromMap = false, bool fromGame = true, bool disableBoosterButton = false, bool exitGameMode = false) { throw new NotImplementedException(); }
}
