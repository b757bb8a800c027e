/*
 * A target item whose count is the current game score. Both labels show the score over the level's
 * target score and are colored by whether the count stored by CheckCount is above zero.
 */
using UnityEngine;

public class ScoresPanel : TargetItem
{

	public UILabel score;

	public override void SetNewCount()
	{
		newCount = The.gameLogic.score;
	}
	
	public override void SyncLabels()
	{
		if (score != null)
		{
			ScorePanel.SetScore(score, The.gameLogic.score, "{0}/"+The.level.TargetScore);
			if (currentCount <= 0)
				score.color = colorZero;
			else
				score.color = colorMany;
        }
        if (count != null)
        {
			ScorePanel.SetScore(count, The.gameLogic.score, "{0}/"+The.level.TargetScore);
			if (currentCount <= 0)
				count.color = colorZero;
			else
				count.color = colorMany;
		}
	}
}
