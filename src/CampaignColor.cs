/*
 * Colors NGUI widgets, particle systems and buttons from a palette chosen by the current campaign,
 * in the editor and in play mode. Every instance that wakes in play mode joins a static list, and
 * the campaign is held in one static field, so a campaign change can recolor all listed instances
 * at once through SyncAllColorsCampaigns. GetColor maps a kind and index to a color, UpdateColor
 * applies it to whichever targets exist, and ReverseColor flips or steps the kind before
 * reapplying.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class CampaignColor : MonoBehaviour {
    /// <summary>
    /// Shared by all instances; in play mode Start sets it from the highest unlocked campaign, in
    /// the editor it is reset to the first campaign.
    /// </summary>
    private static Campaign campaign;
    public CampaignColorKind colorKind;
    public int colorIndex = 0;

    public UIButton button;


    /// <summary>
    /// Holds only instances created in play mode; edit-mode objects never register, so syncing
    /// ignores them.
    /// </summary>
    public static List<CampaignColor> campaignColorsList = new List<CampaignColor>();

    void Awake() {
        if (!Application.isPlaying) {
            return;
        }
        campaignColorsList.Add(this);
    }

    void OnDestroy() {
        if (!Application.isPlaying) {
            return;
        }
        // Unregisters on destroy so later syncs do not walk destroyed objects.
        if (campaignColorsList != null && campaignColorsList.Contains(this)) {
            campaignColorsList.Remove(this);
        }
    }

    static void SyncAllColors() {
        foreach (CampaignColor campaignColor in campaignColorsList) {
            if (campaignColor != null) {
                campaignColor.UpdateColor();
            }
        }
    }

    /// <summary>
    /// Stores the new campaign first because UpdateColor reads it through GetColor for every
    /// registered instance.
    /// </summary>
    public static void SyncAllColorsCampaigns(Campaign newCampaign) {
        campaign = newCampaign;
        foreach (CampaignColor campaignColor in campaignColorsList) {
            if (campaignColor != null) {
                campaignColor.UpdateColor();
            }
        }
    }

    void Start() {
        if (!Application.isPlaying) {
            campaign = Campaign.FirstCampaign;
            UpdateColor();
            return;
        }
        // Only the first instance to see a new unlocked campaign triggers a full resync; the rest
        // just color themselves.
        if (campaign != ProgressLogic.GetMaxUnlockedCampaign()) {
            campaign = ProgressLogic.GetMaxUnlockedCampaign();
            SyncAllColorsCampaigns(campaign);
        } else {
            UpdateColor();
        }
    }

    /// <summary>
    /// Both tables are rebuilt on every call; Default and Reversed pick their entry by campaign,
    /// Static by colorIndex, and Shadow ignores both.
    /// </summary>
    public static Color GetColor(CampaignColorKind colorKind, int colorIndex) {

        Dictionary<int, Color> colorsForeColor = new Dictionary<int, Color>();
        // синий - голубой
        colorsForeColor.Add(0, NGUIText.ParseColor("88a3e1"));
        colorsForeColor.Add(1, NGUIText.ParseColor("88c0e1"));
        colorsForeColor.Add(2, NGUIText.ParseColor("88dee1"));
        // голубой - зеленый
        colorsForeColor.Add(3, NGUIText.ParseColor("88e1c5"));
        colorsForeColor.Add(4, NGUIText.ParseColor("88e1a7"));
        colorsForeColor.Add(5, NGUIText.ParseColor("88e18a"));
        // зеленый - оранжевый
        colorsForeColor.Add(6, NGUIText.ParseColor("a3e188"));
        colorsForeColor.Add(7, NGUIText.ParseColor("c0e188"));
        colorsForeColor.Add(8, NGUIText.ParseColor("dee188"));
        // оранжевый - красный
        colorsForeColor.Add(9, NGUIText.ParseColor("e1c588"));
        colorsForeColor.Add(10,NGUIText.ParseColor("e1a788"));

        Dictionary<int, Color> colorsReversedForeColor = new Dictionary<int, Color>();
        // розовый - голубой
        colorsReversedForeColor.Add(0, NGUIText.ParseColor("ff88bd"));
        colorsReversedForeColor.Add(1, NGUIText.ParseColor("ff88e4"));
        colorsReversedForeColor.Add(2, NGUIText.ParseColor("f188ff"));
        // фиолетовый - синий
        colorsReversedForeColor.Add(3, NGUIText.ParseColor("c788ff"));
        colorsReversedForeColor.Add(4, NGUIText.ParseColor("9f88ff"));
        colorsReversedForeColor.Add(5, NGUIText.ParseColor("8897ff"));
        // синий-зеленый
        colorsReversedForeColor.Add(6, NGUIText.ParseColor("88bdff"));
        colorsReversedForeColor.Add(7, NGUIText.ParseColor("88e4ff"));
        colorsReversedForeColor.Add(8, NGUIText.ParseColor("88fff1"));
        colorsReversedForeColor.Add(9, NGUIText.ParseColor("88fff1"));
        colorsReversedForeColor.Add(10, NGUIText.ParseColor("88ffc7"));
        

        Color color=Color.red;
        // Campaign values are treated as one-based, so campaign 1 uses entry 0; any value outside
        // 1 to 11 falls back to entry 0.
        int index = (int)campaign - 1;
        if (!colorsForeColor.ContainsKey(index)) {
            index = 0;
        }

        switch (colorKind) {
            case CampaignColorKind.Default:
				color = colorsForeColor[index];
                break;
            case CampaignColorKind.Reversed:
                color = colorsReversedForeColor[index];
                break;
            case CampaignColorKind.Shadow:
                color = new Color32(0, 0, 0, 50);
                break;

            case CampaignColorKind.Static:
                // Static colors use colorIndex straight from the default table, independent of the
                // campaign.
                color = colorsForeColor[colorIndex];
                break;
        }

        return color;
    }

    /// <summary>
    /// Recoloring every frame in the editor shows palette and kind edits at once.
    /// </summary>
    void Update() {
		if(!Application.isPlaying) {
			UpdateColor();
		}
	}

    private void UpdateColor() {
        Color32 color32 = GetColor(colorKind, colorIndex);
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null) {
            widget.color = color32;
        }
        var particleSystem = GetComponent<ParticleSystem>();
        if (particleSystem != null) {
            particleSystem.startColor = color32;
        }
        // Button state colors are written only when the button tints this very object, so a button
        // tinting another object keeps its own colors.
        if (button != null && button.tweenTarget == gameObject) {
            button.defaultColor = color32;
            button.hover = ChangeColor(color32, 1.2f);
            button.pressed = ChangeColor(color32, 0.8f);
            button.disabledColor = ChangeColor(color32, 0.4f);
        }
    }

    /// <summary>
    /// Scales red, green and blue by f and caps at 255 while keeping alpha; a channel of 200
    /// becomes 240 at 1.2, 160 at 0.8 and 80 at 0.4, and 250 at 1.2 is capped to 255.
    /// </summary>
    private static Color ChangeColor(Color32 color32, float f) {
        return new Color32(
            (byte)Mathf.Min(255, color32.r * f),
            (byte)Mathf.Min(255, color32.g * f),
            (byte)Mathf.Min(255, color32.b * f),
            (byte)Mathf.Min(255, color32.a));
    }

    /// <summary>
    /// Default and Reversed swap with each other, Static steps to the next index and wraps after 10
    /// to 0, and Shadow stays unchanged.
    /// </summary>
    public void ReverseColor() {
        switch (colorKind) {
            case CampaignColorKind.Default:
                colorKind = CampaignColorKind.Reversed;
                break;
            case CampaignColorKind.Shadow:
                break;
            case CampaignColorKind.Static:
                colorIndex++;
                if (colorIndex > 10) {
                    colorIndex = 0;
                }
                break;
            case CampaignColorKind.Reversed:
                colorKind = CampaignColorKind.Default;
                break;
        }
        UpdateColor();
    }


}
