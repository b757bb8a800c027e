using System;

/// <summary>Offers to use a booster the player owns; using it casts it in the game. onFinish runs on closing.</summary>
public class SpellPopup : IngamePopup
{
    public static void ShowPopup(SpellKind spell, Action onFinish, bool fromShop = false, bool fromMap = false, bool fromGame = true, bool disableBoosterButton = false, bool exitGameMode = false)
    {
        string text = string.Format(Localization.Get("SpellPopup"), Localization.Get("Booster" + spell), GlobalLogic.GetBoosterCount(spell));
        Show("SpellPopup", text, onFinish, Button("Use", () => The.gameLogic.CastBooster(spell)), Button("Cancel", null));
    }
}
