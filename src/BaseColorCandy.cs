/*
 * Base for colored candies. A simple burn optionally adds score for its kind and index, then kills
 * the candy in one coroutine step, and subclasses decide which colors they match.
 */
using Jewelery.Match3.Model;

using System.Collections;

using Jewelery.Match3.Engine;

using Jewelery.Core.EntityObject;
using System.Collections.Generic;
using Jewelery.Match3.Ui;

public abstract class BaseColorCandy : CandyObject
{
	protected override  IEnumerator BurnSimple (bool scores, BurnKind burnKind, int index)
    {
        if (scores)
        {
            AddScore(burnKind, index);
        }
        
        Kill();
        
        yield break;
	}
	
	public abstract bool FitColor (ColorKind checkColor);
	
	protected void CheckBurnPrivateWithColor(ColorKind color, bool forced)
	{
    }
}
