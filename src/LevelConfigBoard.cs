using System.Collections.Generic;

/// <summary>A level played on a board: its goal items, item generators and tutorial.</summary>
public abstract class LevelConfigBoard : LevelConfigAbstract {
	public List<ItemCount> TargetCandies;
	public List<ItemGeneratorConfig> ItemGenerator;
	public List<TutorialStep> tutorial;
	public int tutorialRandomSeed;
}
