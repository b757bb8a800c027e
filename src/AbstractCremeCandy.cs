/*
 * A candy that never moves, shuffles, chains or reports a real color. Its only reaction is the
 * subclass's OnKill hook, called when a neighbour dies or when it is burned, and only while it is
 * not already killed.
 */
using Jewelery.Core.EntityObject;

using System.Collections;

using Jewelery.Match3.Model;

using Jewelery.Match3.Engine;

using UnityEngine;

abstract class AbstractCremeCandy : CandyObject
{
	protected abstract void OnKill ();
	
	public void ManualStart (Cell cell)
	{
		base.ManualStart (cell);
	}
	
	public override void CheckBurnPrivate (bool forced)
	{
	}
	
	public override ColorKind GetColor ()
	{
		return ColorKind.Random;
	}
	
	public override bool CanContinueChain (System.Collections.Generic.List<CandyObject> candy)
	{
		return false;
	}
	
	public override void OnNeighbourKilled ()
	{
		// A neighbour death also scores a splash with index 0 before the hook runs.
		if (!this.killed) {
			AddScore(BurnKind.Splash, 0);
			OnKill ();
		}
		
	}
	
	protected override void OnCandyKilled ()
	{
	}

	public override  bool CanMoveInternal ()
	{
		return false;
	}
	
	public override bool CanShuffle ()
	{
		return false;
	}

    protected override IEnumerator BurnSimple(bool scores, BurnKind burnKind, int index)
	{
		if (!killed) {
			OnKill ();
		}

        yield break;
	}

    public override BurnEffect GetBurnEffect()
    {
        return BurnEffect.None;
    }
}
