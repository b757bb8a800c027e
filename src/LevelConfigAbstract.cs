using UnityEngine;

/// <summary>
/// What every level has: its place in the campaigns, goal, limits, authoring data, difficulty
/// tuning and star thresholds. TimeLimit is in seconds; a limit of 0 means none.
/// </summary>
public abstract class LevelConfigAbstract : MonoBehaviour {
	public Campaign Campaign;
	public Campaign CampaignOriginal;
	public int Index;
	public int IndexOriginal;
	public int IndexTotal;
	public int TargetScore;
	public string author;
	public string authorEmail;
	public string id;
	public string description;
	public WinCondition WinCondition;
	public int MoveLimit;
	public int TimeLimit;
	public int version;
	public int patchVersion;
	public string IntroScene;
	public LevelRequirements requirements;
	public LevelDifficultyCategory levelDifficultyCategory;
	public float dynamicDifficultyBonus;
	public float dynamicDifficultyFailInterval;
	public float secondStarKoef;
	public float thirdStarKoef;
	public float fourthStarKoef;

	public bool IsTimeLimit {
		get { return TimeLimit > 0; }
	}

	public bool IsMoveLimit {
		get { return MoveLimit > 0; }
	}

	public abstract string Serialize();
	public abstract string GetFullTargetText();
	public abstract string GetShortTargetText();
	public abstract string GetLostTargetText(LostCondition lostCondition);
	public abstract int GetScene();
	public abstract string GetStructureHash();
}
