/*
 * A caged candy whose lives drop by the burning path's length. A pending burn is previewed by
 * subtracting it from the shown lives until it is cancelled or applied, and the candy can move
 * only once a moving jelly is added.
 */
using Jewelery.Core.EntityObject;

using Jewelery.Match3.Model;

using UnityEngine;

using Jewelery.Match3.Engine;
public class CageCandy : LivesCandy
{
	public GameObject cage;
	
	public int notifyLifeChange;
	
	protected override int GetLives()
	{
		return base.GetLives () - notifyLifeChange;
	}
	
	public override void NotifyBurn (int pathLength, BurnKind burnKind)
	{
		// The preview is capped at the remaining lives, for example 2 lives and a path of 5 show a
		// change of 2.
		notifyLifeChange = Mathf.Min (lives, pathLength);
		SetText();
	}
	
	public override void CancelNotifyBurn ()
	{
		notifyLifeChange = 0;
		SetText();
	}
	
	protected override bool TryBurn (int pathLength, BurnKind burnKind)
	{
		lives = Mathf.Max (0, lives - pathLength);
		CancelNotifyBurn();
		SetText();
        bool burn = lives == 0;
        if (!burn)
        {
            // A hit that leaves lives still notifies neighbours as a kill at this cell.
            The.gameLogic.OnNeighbourKilled(this.Cell.column, this.Cell.row);
        }
		return burn;
	}
	
	public override ItemKind GetKind ()
	{
		return ItemKind.Cage;
	}
	
	public override int GetObjectEstimatedScore ()
	{
		return lives * 2;
	}
	
	public override bool CanMoveInternal ()
	{
		return movingJelly != null;
	}
	
	public override void AddMovingJelly ()
	{
		cage.SetActive (false);
		base.AddMovingJelly ();
    }
}
