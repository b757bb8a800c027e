/*
 * Each frame shows the time left under the game's limit as minutes and seconds, prefixed by hours
 * once at least an hour remains. Zero or negative time leaves every part at zero.
 */
using UnityEngine;

public class PassedTimeCountDown : MonoBehaviour {
	
	private UILabel myLabel;
	public float myTimer = 20f;
	
	void Start() {
		if (transform.GetComponent <UILabel>() != null) {
			myLabel = transform.GetComponent <UILabel>();
		} else {
			Debug.LogWarning ("CountDown trebujet UILabel dlja raboti");
		}
	}
	
	void Update() {
		myTimer = The.gameLogic.TimeLimit - The.gameLogic.passedTime;

		int hours = 0, minutes = 0, seconds = 0;
		
		if (myTimer > 0) {
			hours = Mathf.FloorToInt(myTimer/3600);
			minutes = Mathf.FloorToInt(myTimer/60 - hours*60);
			// For example, 3725 seconds gives 1 hour, 2 minutes and 5 seconds.
			seconds = Mathf.FloorToInt(myTimer - minutes*60 - hours*3600);
		}
		
		if (hours > 0) {
			myLabel.text = string.Format("{0:0}:{1}:{2}", hours, minutes.Format00(), seconds.Format00()) ;
		}
		else {
			myLabel.text = string.Format("{0:0}:{1}", minutes, seconds.Format00()) ;
		}
	}
}
