using System;

/// <summary>
/// Offers to buy a booster with rubies; with too few rubies the purchase is refused. onFinish
/// runs on closing.
/// </summary>
public class BuySpellPopup : IngamePopup
{
    public static void ShowPopup(SpellKind spell, bool fromButton, Action onFinish, bool allowCharge = false, bool exitGameMode = false, bool disableBoosterButton = false)
    {
        string text = string.Format(Localization.Get("BuySpellPopup"), Localization.Get("Booster" + spell), RubySetup.SpellPrice,
            Wealth.Get(WealthType.RUBIES));
        Show("BuySpellPopup", text, onFinish, Button("Buy", () => Buy(spell)), Button("Cancel", null));
    }

    private static void Buy(SpellKind spell)
    {
        if (Wealth.Get(WealthType.RUBIES) < RubySetup.SpellPrice)
        {
            GuiBase.SpawnBigText(Localization.Get("NotEnoughRubies"), null, 1.3f);
            return;
        }
        Wealth.Consume(WealthType.RUBIES, RubySetup.SpellPrice, TransactionType.BuySpell);
        GlobalLogic.AddBoosterCount(spell, 1, true);
    }
}
