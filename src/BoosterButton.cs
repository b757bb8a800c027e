/*
 * Drives one booster button per spell kind. Each instance joins a shared static list on Awake and
 * leaves it on OnDestroy, so static helpers can find a button by its spell and refresh, show or
 * hide it. A refresh picks a closed, active or passive count panel from availability and booster
 * count. A click opens the spell popup while a count remains, otherwise the buy popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoosterButton : MonoBehaviour {

	public UISprite icon;
	public UISprite countPanel;
	public UILabel countLabel;
	
	public SpellKind spell;
	
	/// <summary>
	/// Shared by all instances; buttons are removed in OnDestroy, so lookups skip destroyed ones.
	/// </summary>
	public static List<BoosterButton> boosterButtons = new List<BoosterButton>();
	
	void Awake(){
		boosterButtons.Add(this);

		SetSpell ();
	}

	void OnDestroy(){
		boosterButtons.Remove(this);
	}
	


	#region Static methods
	/// <summary>
	/// Linear search returning the first registered button for the spell, or null; a later button
	/// with the same spell is never returned.
	/// </summary>
	internal static BoosterButton GetBoosterButton(SpellKind spell) {
		foreach(BoosterButton boosterButton in boosterButtons) {
			if (boosterButton.spell == spell) {
				return boosterButton;
			}
		}
		return null;
	}
	
	internal static void UpdateBoosterButton(SpellKind spell) {
		BoosterButton boosterButton = GetBoosterButton(spell);
		if (boosterButton != null) {
			boosterButton.SetSpell();
		}
	}
	
	internal static void HideBoosterButton(SpellKind spell) {
		BoosterButton boosterButton = GetBoosterButton(spell);
		if (boosterButton != null) {
			NGUITools.SetActive(boosterButton.gameObject, false);
		}
	}
	
	internal static void ShowBoosterButton(SpellKind spell) {
		BoosterButton boosterButton = GetBoosterButton(spell);
		if (boosterButton != null) {
			NGUITools.SetActive(boosterButton.gameObject, true);
		}
	}
	
	#endregion //Static methods
	

	//--------------------------------------------------------------------------
	#region Private methods
	
	private int GetSpellCount() {
		// A spell that cannot be cast now counts as zero, which makes the panel passive and sends
		// clicks to the buy popup.
		if (!GlobalLogic.CanCastNow(spell)) {
			return 0;
		}
		return GlobalLogic.GetBoosterCount(spell);
	}
	
	private void SetSpell () {

		
		// Unavailable spells return early, leaving the transform name and count label unchanged.
		if (!IsSpellAvailable(spell)) {
			NGUITools.SetActive(icon.gameObject, false);
			countPanel.spriteName = "CountPanelClosed";
			countPanel.MakePixelPerfect();
			return;

		} else {
			NGUITools.SetActive(icon.gameObject, true);
		}
		// For a spell whose enum value is 3, the name becomes "3Booster" followed by the spell's
		// name.
		transform.name = (int)spell + "Booster" + spell;
		

		if (countPanel == null) {
			Debug.Log("no countPanel", this);
		}
		if (GetSpellCount() > 0) {
		
			icon.spriteName = "Booster" + spell;
			icon.MakePixelPerfect();
			countPanel.spriteName = "CountPanelActive";
			countPanel.MakePixelPerfect();
			countLabel.text = GetSpellCount().ToString();
		} else {
			
			icon.spriteName = "Booster" + spell;
			icon.MakePixelPerfect();
			countPanel.spriteName = "CountPanelPassive";
			countPanel.MakePixelPerfect();
			countLabel.text = "0";
		}
	}
	
	private bool IsSpellAvailable(SpellKind spellKind) {
		if (spellKind == SpellKind.Wiki) {
			return false;
		}
		
		// Wiki is rejected before the SimpleGame shortcut, and progress is null-checked before
		// GlobalLogic is asked.
		if (The.gameKind == GameKind.SimpleGame) {
			return true;
		}
		
		if (The.progress == null) {
			return false;
		}
		return GlobalLogic.IsSpellAvailable(spellKind);
	}
	
	#endregion //Private methods
	
	
	
	//--------------------------------------------------------------------------
	#region Unity events
	
	void OnClick () {
	
		bool allowCharge = false;

		if (GetSpellCount() > 0) {
			bool disableBoosterButton = false;
			bool exitGameMode = false;
			SpellPopup.ShowPopup(spell, null, false, false, true, disableBoosterButton, exitGameMode);			
		} else {
			bool disableBoosterButton = false;
			bool exitGameMode = false;
			BuySpellPopup.ShowPopup(spell, true, null, allowCharge, exitGameMode, disableBoosterButton);			
		}

	}
	
	#endregion //Unity events
	
	
	public static void UpdateAllButtons () {
		foreach (SpellKind spell in System.Enum.GetValues(typeof(SpellKind))) {
			UpdateBoosterButton(spell);
		}
	}
	
} //class end
