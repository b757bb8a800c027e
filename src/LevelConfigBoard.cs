using System.Collections.Generic;

/// <summary>A level played on a board: its goal items, item generators and tutorial.</summary>
public abstract class LevelConfigBoard : LevelConfigAbstract {
	public List<ItemCount> TargetCandies = new List<ItemCount>();
	public List<ItemGeneratorConfig> ItemGenerator = new List<ItemGeneratorConfig>();
	public List<TutorialStep> tutorial = new List<TutorialStep>();
	public int tutorialRandomSeed;
}
