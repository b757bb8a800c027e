/*
 * A bomb that loses one life after each move while it is visible and alive, ticking each time and
 * losing the game when it reaches zero.
 */
using Jewelery.Core.EntityObject;

using Jewelery.Match3.Model;
using Jewelery.Match3.Engine;

using UnityEngine;

public class BombCandy : LivesCandy
{
	public override ItemKind GetKind ()
	{
        return ItemKind.Bomb;
	}
	
	public override void AfterMove ()
	{
		if (killed || !this.Cell.IsVisible()) {
			return;
		}
		
		lives--;
		
		SetText();
		
		if (lives == 0) {
			SoundUtils.PlaySound (SoundFxManager.instance.BombExplosion, 1.0f);
			The.gameLogic.Lose(LostCondition.Bomb, null);
		} else {
			SoundUtils.PlaySound (SoundFxManager.instance.BombTick, 1.0f);
		}
	}
	
	public override int GetObjectEstimatedScore ()
	{
		// The estimate grows as lives run out, for example 3 lives gives 1000/4 = 250.
		return 1000 / (lives + 1);
	}
}
