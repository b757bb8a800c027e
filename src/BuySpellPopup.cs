using System;

/// <summary>Offers to buy a booster with rubies.</summary>
public class BuySpellPopup
{
    public static void ShowPopup(SpellKind spell, bool fromButton, Action onFinish, bool allowCharge = false, bool exitGameMode = false, bool disableBoosterButton = false) { throw new NotImplementedException(); }
}
