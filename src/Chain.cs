/*
 * Tracks the chain of candies the player drags across neighbouring cells, draws a line segment
 * between each consecutive pair, and turns a finished chain into a timed burn. Start opens a
 * chain, Update extends it, backtracks along it or swaps its tail, and Finish burns it when it
 * holds at least three candies that all allow it, then ClearChain resets everything. The static
 * chain, selected and lines lists are shared state; lines always holds chain.Count - 1 segments
 * while dragging. GetBurnedCandies works out the direct candies plus the splash candies reached
 * through cell burn effects, and BurnCandies sets harvest fall directions, then starts each burn
 * in order from a coroutine.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using System.Collections;

public static class Chain 
{

	private static Action apl;
	
	/// <summary>
	/// The current chain in drag order; segment lines[i] joins chain[i] and chain[i + 1].
	/// </summary>
	internal static List<CandyObject> chain = new List<CandyObject>();
	/// <summary>
	/// Result of the last UpdateSelection, kept so those candies can be unmarked before the next
	/// preview.
	/// </summary>
	private static List<BurnedCandy> selected = new List<BurnedCandy>();

	private static List<UnityEngine.Transform> lines = new List<UnityEngine.Transform>();
	/// <summary>
	/// Gets one entry per bonus effect spawned by AddBurnEffect, holding its world origin.
	/// </summary>
	public static List<BurnCandyLineEffect> burnEffects = new List<BurnCandyLineEffect>(); 

	public static void Start(CandyObject candy)
	{
		if(CanStartChain(candy))
		{
			The.gameLogic.CancelHint();
			chain.Add(candy);
			UpdateSelection();
			PlayChainSound(chain.Count);
		}
	}

	/// <summary>
	/// A chain can start only when none is in progress, the candy sits in a visible cell and it
	/// accepts being first in an empty chain.
	/// </summary>
	public static bool CanStartChain(CandyObject candy)
	{
		return chain != null &&
			chain.Count == 0 &&
				candy != null &&
				candy.Cell != null && 
				candy.Cell.IsVisible() && 
				candy.CanContinueChain(chain);
	}

	public static void Update(CandyObject candy)
	{
		var count = chain.Count;
		if(count < 1)
		{
			return;
		}
		if(!candy.CanContinueChain(chain))
		{
			return;	
		}
		// Backtracking example: for chain A,B,C,D and hovering B (index 1), entries 3 and 2 are
		// removed along with segments 2 and 1, leaving A,B and segment 0. With a single candy this
		// branch is skipped and the else branch returns at the Contains check.
		if(count > 1 && chain.Contains(candy)) //  back to the selected
		{
			var index = chain.IndexOf(candy);
			for(int i = count - 1; i > index; i--)
			{
				chain.RemoveAt(i);
				RemoveLineSegment(i - 1);
			}
			if(count != chain.Count) //the chain was shorter we play the sound
			{
				PlayChainSound(chain.Count);
				UpdateSelection();
			}
		}
		else 
		{	
			if(chain.Contains(candy)) //we don't want to go back that way also we don't want to add the same thing in the chain twice
			{
				return;
			}
			// count was captured before the Add, so chain[count - 1] is still the old tail and the
			// new segment runs from it to the candy.
			if(IsNear(candy, chain[count - 1]))
			{
				chain.Add(candy);
				PlayChainSound(chain.Count);
				UpdateSelection();
				CreateLine(chain[count - 1].transform.position, candy.transform.position);
			}
			else if(count > 1)
			{
				// Swap the tail: for chain A,B,C and a candy D next to B but not C, C is replaced
				// by D and segment 1 is rebuilt as B to D. No sound plays here.
				if(IsNear(candy, chain[count - 2]))
				{
					chain[count - 1] = candy;
					RemoveLineSegment(count - 2);
					CreateLine(chain[count - 2].transform.position, candy.transform.position);
					UpdateSelection();
				}
			}
		}
	}

	/// <summary>
	/// Picks the clip by chain length, clamped to the last clip: with 5 clips, length 1 plays clip
	/// 0 and length 8 plays clip 4.
	/// </summary>
	private static void PlayChainSound(int count)
	{
		if(SoundFxManager.instance.HighlightCandy.Length == 0)
		{
			return;
		}
		if(count - 1 < SoundFxManager.instance.HighlightCandy.Length)
		{
			SoundUtils.PlaySound(SoundFxManager.instance.HighlightCandy[count - 1], 1);
		}
		else
		{
			SoundUtils.PlaySound(SoundFxManager.instance.HighlightCandy[SoundFxManager.instance.HighlightCandy.Length - 1], 1);
		}
	}

	/// <summary>
	/// Old marks are cleared first so candies that left the chain lose their highlight; checkLimit
	/// true means splash candies join the preview only once the chain has three candies.
	/// </summary>
	private static void UpdateSelection()
	{
		foreach(var burned in selected)
		{
			burned.candy.Selected = false;
			burned.candy.CancelNotifyBurn();
		}
		
		selected = GetBurnedCandies(chain, true);
		
		foreach(var burned in selected)
		{
			burned.candy.Selected = true;
			burned.candy.NotifyBurn(burned.pathLength, burned.burnKind);
		}
	}
	
	private static void ClearLine() 
	{
		foreach(var l in lines)
		{
			UnityEngine.Object.Destroy(l.gameObject);
		}
		lines.Clear();
	}
	/// <summary>
	/// The segment sits at the midpoint, rotated by the pair's angle in degrees: from (0,0) to
	/// (1,1) gives origin (0.5,0.5) and 45 degrees.
	/// </summary>
	private static void CreateLine(UnityEngine.Vector2 from, UnityEngine.Vector2 to)
	{
		UnityEngine.Vector2 origin = (from + to) / 2;
		UnityEngine.Vector2 direction = to - from;
		var degrees = UnityEngine.Mathf.Atan2(direction.y, direction.x) * 180 / UnityEngine.Mathf.PI;
		var rotation = UnityEngine.Quaternion.AngleAxis(degrees, UnityEngine.Vector3.forward); 
		var line = UnityEngine.Object.Instantiate(GamePrefabs.instance.linePrefab, origin, rotation);
		lines.Add(line);
	}
	private static void RemoveLineSegment(int i)
	{
		UnityEngine.Object.Destroy(lines[i].gameObject);
		lines.RemoveAt(i);
	}
	
	/// <summary>
	/// Neighbours include diagonals: both column and row differ by at most 1.
	/// </summary>
	private static bool IsNear(CandyObject one, CandyObject two)
	{
		var a = one.Cell;
		var b = two.Cell;
		if(a == null || b == null)
		{
			return false;
		}
		var c = Math.Abs(a.column - b.column);
		var r = Math.Abs(a.row - b.row);
		return c <= 1 && r <= 1;
	}


	public static void BurnChain(List<CandyObject> chain, bool addEffect, bool checkLimit, Action onFinish)
	{		
		List<BurnedCandy> burned = GetBurnedCandies(chain, checkLimit);
		BurnCandies(burned, addEffect, onFinish);
	}	

	/// <summary>
	/// Fall directions are set before the coroutine starts, so they are in place before any burn
	/// begins.
	/// </summary>
	public static void BurnCandies(List<BurnedCandy> burned, bool addEffect, Action onFinish)
	{

		//setup for harvest candies
		Cell lastCell = null;
		for(int i = 0; i < burned.Count; i++)
		{
			var burnedCandy = burned[i];
			var candy = burnedCandy.candy;
			if(burnedCandy.burnKind == BurnKind.Direct)
			{
				if(candy.Cell == null)
				{	
					UnityEngine.Debug.LogWarning("Cell is null in :" + candy);
				}
				if(candy.Cell.Down != null)
				{
					// Only a harvest candy directly below a direct-burned candy gets a fall
					// direction; lastCell follows the previous direct entry only.
					var harvestCandy = candy.Cell.Down.candy as HarvestCandy;
					if(harvestCandy != null)
					{
						// The fall direction follows the chain's horizontal step; the step to the
						// next chain candy overrides the step from the previous one.
						if (lastCell != null && lastCell.column < candy.Cell.column)
						{
							harvestCandy.fallDirection = FallDirection.Right;
						}
						if (lastCell != null && lastCell.column > candy.Cell.column)
						{
							harvestCandy.fallDirection = FallDirection.Left;
						}
						if(i + 1 < burned.Count && burned[i + 1].burnKind == BurnKind.Direct)
						{
							if(candy.Cell.column < burned[i + 1].candy.Cell.column)
							{
								harvestCandy.fallDirection = FallDirection.Right;
							}
							if(candy.Cell.column > burned[i + 1].candy.Cell.column)
							{
								harvestCandy.fallDirection = FallDirection.Left;
							}
						}
					}
				}
				lastCell = candy.Cell;
			}
		}
		// The static class hosts no coroutines, so it runs on The.gameLogic.
		The.gameLogic.StartCoroutine(BurnCandiesCoroutine(burned, addEffect, onFinish));
	}

	private static IEnumerator BurnCandiesCoroutine(List<BurnedCandy> burned, bool addEffect, Action onFinish)
	{
				
		// An empty list skips locking and burning, but onFinish still runs.
		if(burned.Count > 0)
		{	
			The.gameLogic.Lock();
			The.gameLogic.LockFall();
			// Sorting in place also makes burned[Count - 1] the highest-order entry that
			// AddBurnEffect later reads.
			burned.Sort((a, b) => a.order - b.order);
			{
				var burnedCandy = burned[0];
				var candy = burnedCandy.candy;
				candy.StartBurn(burnedCandy.pathLength, burnedCandy.burnKind, 1);
			}
			
			for(int i = 1; i < burned.Count; ++i)
			{
				var candy = burned[i];
				// Each order step waits 0.1 s: orders 0,1,1,4 start at 0, 0.1, 0.1 and 0.4 s. The
				// third StartBurn argument is the 1-based position in that sequence.
				var delay = candy.order - burned[i - 1].order;
				if(delay > 0)
				{
					yield return new UnityEngine.WaitForSeconds(delay * 0.1f);
				}
				{
					var burnedCandy = burned[i];
					var c = burnedCandy.candy;
					c.StartBurn(burnedCandy.pathLength, burnedCandy.burnKind, i + 1);
				}
			}
			// Unlocks once the last burn has started, not when the burns end.
			The.gameLogic.UnlockFall();
			The.gameLogic.Unlock();
		}
		if(addEffect)
		{
			AddEffectToCandies(burned);
		}
		onFinish();
	}
	
	private static void AddEffectToCandies(List<BurnedCandy> burned)
	{
		int directCount = 0;
		foreach(var burn in burned)
		{
			if(burn.burnKind == BurnKind.Direct)
			{
				directCount++;
			}
		}
		// 7 or more direct candies spawn one bonus effect; 15 or more spawn three in all.
		if(directCount >= 7)
		{
			AddBurnEffect(burned);
		}
		if(directCount >= 15)
		{
			AddBurnEffect(burned);
			AddBurnEffect(burned);
		}
	}
	
	private static void AddBurnEffect(List<BurnedCandy> burned)
	{
		var origin = burned[burned.Count - 1].candy.transform.position;
		var effect = UnityEngine.Object.Instantiate(GamePrefabs.instance.bonusEffect, origin, UnityEngine.Quaternion.identity);
		effect.transform.parent = The.gameLogic.Board.transform;
		effect.transform.localScale = new UnityEngine.Vector3(1, 1, 1);
		burnEffects.Add(new BurnCandyLineEffect(){origin = origin, effectObject = effect});
	}

	/// <summary>
	/// Gathers living normal candies in visible rows whose cells have no burn effect, in shuffled
	/// order.
	/// </summary>
	public static List<NormalCandy> ListRandomNormalCandies()
	{
		List<NormalCandy> normalCandies = new List<NormalCandy>();
		for(int row = The.gameLogic.minVisibleRow; row <= The.gameLogic.maxVisibleRow; row++)
		{
			for(int column = 0; column < The.level.numberOfColumns; column++)
			{
				Cell cell = The.gameLogic.GetCell(column, row);
				if(cell != null)
				{ 
					NormalCandy candy = cell.candy as NormalCandy;
					if(candy != null && !candy.killed && candy.Cell.GetBurnEffect() == BurnEffect.None)
					{
						normalCandies.Add(candy);
					}
				}				                           	
			}
		}
		Utils.Shuffle(normalCandies);
		return normalCandies;
	}
	
	public static List<BurnedCandy> GetBurnedCandies(List<CandyObject> chain, bool checkLimit)
	{
		List<BurnedCandy> burned = new List<BurnedCandy>();
		
		var stackEffect = BurnEffect.None;
		// Merges the chain cells' effects; a repeated direction is turned, so two vertical cells
		// give Vertical | Horizontal, a cross.
		for(int i = 0; i < chain.Count; i++)
		{
			var candyObject = chain[i];
			var burnEffect = candyObject.Cell.GetBurnEffect();
			if((stackEffect & BurnEffect.Vertical) != 0 && burnEffect == BurnEffect.Vertical)
			{
				burnEffect = BurnEffect.Horizontal;
			}
			else if((stackEffect & BurnEffect.Horizontal) != 0 && burnEffect == BurnEffect.Horizontal)
			{
				burnEffect = BurnEffect.Vertical;
			}
			stackEffect |= burnEffect;
		}

		for(int i = 0; i < chain.Count; i++)
		{
			var candyObject = chain[i];
			AddToBurnedDirect(burned, candyObject, i);
		}
		// Splash burns come from the last chain cell with the merged effect; with checkLimit this
		// needs 3 candies, otherwise 1.
		if(chain.Count >= (checkLimit ? 3 : 1))
		{
			var last = chain[chain.Count - 1].Cell;
			CalculateBurned(burned, stackEffect, last, chain.Count - 1);
		}
		return burned;
	}

	/// <summary>
	/// Skips candies already listed and those in hidden cells; order is the chain index.
	/// </summary>
	private static void AddToBurnedDirect(List<BurnedCandy> burned, CandyObject candyObject, int order)
	{
		if (!AddedToBurned(burned, candyObject))
		{
			if(candyObject.Cell.IsVisible())
			{
				burned.Add(new BurnedCandy(){candy = candyObject, burnKind = BurnKind.Direct, order = order});
			};
		}
	}

	private static bool AddedToBurned(List<BurnedCandy> burned, CandyObject candyObject)
	{
		foreach(var b in burned)
		{
			if(b.candy == candyObject)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns false only when a new candy's effect has the Stop bit, ending that ray. Empty,
	/// hidden or unaffected cells return true, so rays pass over them.
	/// </summary>
	private static bool AddToBurnedSplash(List<BurnedCandy> burned, BurnEffect currentEffect, Cell cell, int order)
	{
		if(cell != null && cell.IsVisible() && cell.candy != null && cell.candy.CanBeAffectedWithSplash())
		{
			var added = false;
			
			foreach(var burnedCandy in burned)
			{
				if(burnedCandy.candy == cell.candy)
				{
					added = true;
					// A candy already listed gains the line bonus once per distinct source cell
					// and causes no new recursion.
					if(!burnedCandy.addedFrom.Contains(cell))
					{
						burnedCandy.addPathLength += ScoresSetup.AddBurnCountToCageForLine;
						burnedCandy.addedFrom.Add(cell);
					}
                    break;
				}
			}
			
			if(!added)
			{
				burned.Add(new BurnedCandy(){candy = cell.candy, burnKind = BurnKind.Splash, addPathLength = ScoresSetup.AddBurnCountToCageForLine, order = order});
				var effect = cell.GetBurnEffect();
				// A line hitting a candy with the same direction spreads across it instead, as in
				// GetBurnedCandies.
				if(effect == BurnEffect.Vertical && currentEffect == BurnEffect.Vertical) effect = BurnEffect.Horizontal;
				else if(effect == BurnEffect.Horizontal && currentEffect == BurnEffect.Horizontal) effect = BurnEffect.Vertical;
				CalculateBurned(burned, effect, cell, order);
				
				return (effect & BurnEffect.Stop) == 0;
			}
		}
		return true;
	}

	private static void CalculateBurned(List<BurnedCandy> burned, BurnEffect effect, Cell cell, int order)
	{
		bool left = true;
		bool right = true;
		bool up = true;
		bool down = true;
		
		bool xLeftDown = true;
		bool xRightUp = true;
		bool xLeftUp = true;
		bool xRightDown = true;
		
		if(effect != BurnEffect.None)
		{
			// The origin cell goes in first; its candy is normally listed already, so this adds
			// the line bonus to it once.
			AddToBurnedSplash(burned, effect, The.gameLogic.GetCell(cell.column, cell.row), order);
		}
		
		// Rays reach up to 8 cells each way, and each direction stops on its own. Quad adds the 8
		// neighbours only at distance 1. order + i makes farther cells burn later.
		for(int i = 1; i < 9; i++)
		{
			var boom = i == 1 && (effect & BurnEffect.Quad) != 0; //exploding powerup
			if(boom || (effect & BurnEffect.Horizontal) != 0)
			{
				if(left)
				{
					if(!AddToBurnedSplash(burned, effect, The.gameLogic.GetCell(cell.column - i, cell.row), order + i))
					{
						left = false;
					}
				}
				if(right)
				{
					if(!AddToBurnedSplash(burned, effect, The.gameLogic.GetCell(cell.column + i, cell.row), order + i))
					{
						right = false;
					}
				}
			}
			if(boom || (effect & BurnEffect.Vertical) != 0)
			{
				if(up)
				{
					if(!AddToBurnedSplash(burned, effect, The.gameLogic.GetCell(cell.column, cell.row - i), order + i))
					{
						up = false;
					}
				}
				if(down)
				{
					if(!AddToBurnedSplash(burned, effect, The.gameLogic.GetCell(cell.column, cell.row + i), order + i))
					{
						down = false;
					}
				}
			}
			
			if(boom || (effect & BurnEffect.X) != 0)
			{
				if(xLeftDown) 
				{
					if(!AddToBurnedSplash(burned, effect, The.gameLogic.GetCell(cell.column - i, cell.row - i), order + i))
					{
						xLeftDown = false;
					}
				}
				if(xRightUp) 
				{
					if(!AddToBurnedSplash(burned, effect, The.gameLogic.GetCell(cell.column + i, cell.row + i), order + i))
					{
						xRightUp = false;
					}
				}
				if(xRightDown) 
				{
					if(!AddToBurnedSplash(burned, effect, The.gameLogic.GetCell(cell.column + i, cell.row - i), order + i))
					{
						xRightDown = false;
					}
				}
				if(xLeftUp) 
				{
					if(!AddToBurnedSplash(burned, effect, The.gameLogic.GetCell(cell.column - i, cell.row + i), order + i))
					{
						xLeftUp = false;
					}
				}
			}
		}

		//we calculate here how many points the burned candy should have
		int directCount = 0;
		foreach(var candy in burned)
		{
			if(candy.burnKind == BurnKind.Direct)
			{
				directCount++;
			}
		}

		// Example: with 5 direct candies, a direct one carrying addPathLength 2 gets 7, while a
		// splash one gets only its addPathLength. Nested calls also run this loop, but the
		// outermost call ends last, so its values stay.
		foreach(var candy in burned)
		{
			if(candy.burnKind == BurnKind.Direct)
			{
				candy.pathLength = directCount + candy.addPathLength;
			}
			else
			{
				candy.pathLength = candy.addPathLength;
			}
		}
	}

	public static void Finish()
	{
		CheckAndBurn();
		The.gameLogic.ResetHintTimer();
	}

	/// <summary>
	/// GetBurnedCandies runs synchronously inside BurnChain, so the burn list is built before the
	/// ClearChain below empties chain; the callback clears again after the move.
	/// </summary>
	public static void CheckAndBurn()
	{
		if(chain.Count >= 3)
		{
			var burn = CanBurnChain(chain);
			if(burn)
			{
				BurnChain(chain, true, true, () => 
				{ 
					The.gameLogic.MakeMove(); 
					ClearChain();
				});
			}
		}
		ClearChain();
	}	

	public static void ClearChain()
	{
		ClearLine();
		chain.Clear();
		UpdateSelection();	
	}
	
	/// <summary>
	/// Every candy must accept the chain; an empty chain returns true.
	/// </summary>
	public static bool CanBurnChain(List<CandyObject> chain)
	{
		var canBurn = true;
		foreach(var candy in chain)
		{
			canBurn = canBurn && candy.CanBurnChain(chain);
		}
		return canBurn;
	}

	public static bool IsEmpty()
	{
		return chain.Count == 0;
	}
}
