/*
 * On mouse press, forwards the press to the touch component of the chain-startable candy nearest
 * the pointer in world space. On release, it finishes the chain.
 */
using UnityEngine;

public class BoardTouch
{
	public static void ManualUpdate ()
	{
		if (Input.GetMouseButtonDown (0)) {
			Vector3 mouse = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			
			Cell nearestTarget = null;
			float minDistance = float.MaxValue;
			
			foreach (Cell targetCell in The.gameLogic.cells) {
			
				if (targetCell.candy != null && Chain.CanStartChain(targetCell.candy))
				{
					Vector3 coord = The.gameLogic.CandiesHolder.TransformPoint(targetCell.localPosition);
					float distance = Vector2.Distance(coord, mouse);
				
					if (distance < minDistance)
					{
						minDistance = distance;
						nearestTarget = targetCell;
					}
				}
			}
			
			// Only presses within 0.65 world units count. With no candidate, minDistance stays at
			// float.MaxValue, so a null nearestTarget is never used.
			if (minDistance < 0.65f) {
				nearestTarget.candy.GetComponent <CandyObjectTouch>().OnMouseDown();
			}
		}
		
		if (Input.GetMouseButtonUp(0)){
			Chain.Finish();
		}
	}
}
