/*
 * Runs a drag-and-drop puzzle where tagged stones snap onto places with the same number. Each
 * match raises a stonesCounter shared on the GameManager singleton. Once that counter passes 4,
 * Update fills a progress bar every frame. When the bar is full, it plays particles, shows the
 * tattoo grid and hides the stones. The press and release handlers show or clear red circle
 * highlights.
 */
using UnityEngine;

public class PressureStones : MonoBehaviour {

	public GameObject gesture;
	public GameObject timeBar;
	public GameObject pressureStones;
	public GameObject tattoGrid;
	public GameObject[] redCircles; 
	/// <summary>
	/// Reset to true in Start, so the completion step can run again after a restart.
	/// </summary>
	bool completionPending = true;

	void Start() {
		// The counter lives on the singleton, so each instance's Start zeroes the same shared
		// value.
		Singleton<GameManager>.Instance.stonesCounter = 0;
		completionPending = true;
	}

	void Update () {
		// Greater than 4 means five matches, one for each place.
		if(Singleton<GameManager>.Instance.stonesCounter > 4){
			timeBar.SetActive(true);
			// The bar gains a fixed amount each frame: starting from 0 it passes 0.999 after 1428
			// frames, about 24 seconds at 60 fps.
			timeBar.GetComponent<UIProgressBar>().value += 0.0007f;
		}
		
		// completionPending makes this completion step run only once, even though the bar stays
		// above the threshold.
		if(timeBar.GetComponent<UIProgressBar>().value > 0.999f && completionPending){
			completionPending = false;
			// Zeroing the counter keeps the check above from reactivating the bar on later frames.
			Singleton<GameManager>.Instance.stonesCounter = 0;
			EmitShineParticles.Instance.EmitTheParticles();
			tattoGrid.SetActive(true);
			timeBar.SetActive(false);
			pressureStones.SetActive(false);
		}
	}
	
	void OnTriggerStay(Collider other) {
		// A stone matches only the place with its own number. Disabling both colliders right away
		// stops further trigger callbacks, so each pair raises the counter once while the stone
		// tweens over one second.
		if (other.gameObject.tag == "stonePlace1" && gameObject.tag == "stone1") {
				TweenPosition.Begin(gameObject, 1, other.transform.position,true);
				gameObject.GetComponent<BoxCollider>().enabled = false;
				other.gameObject.GetComponent<BoxCollider>().enabled = false;
				gameObject.transform.parent.gameObject.GetComponent<UIDragObject>().enabled = false;
				Singleton<GameManager>.Instance.stonesCounter++;
		}
		if (other.gameObject.tag == "stonePlace2" && gameObject.tag == "stone2") {
				TweenPosition.Begin(gameObject, 1, other.transform.position,true);
				gameObject.GetComponent<BoxCollider>().enabled = false;
				other.gameObject.GetComponent<BoxCollider>().enabled = false;
				gameObject.transform.parent.gameObject.GetComponent<UIDragObject>().enabled = false;
				Singleton<GameManager>.Instance.stonesCounter++;
		}
		if (other.gameObject.tag == "stonePlace3" && gameObject.tag == "stone3") {
				TweenPosition.Begin(gameObject, 1, other.transform.position,true);
				gameObject.GetComponent<BoxCollider>().enabled = false;
				other.gameObject.GetComponent<BoxCollider>().enabled = false;
				gameObject.transform.parent.gameObject.GetComponent<UIDragObject>().enabled = false;
				Singleton<GameManager>.Instance.stonesCounter++;
		}
		if (other.gameObject.tag == "stonePlace4" && gameObject.tag == "stone4") {
				TweenPosition.Begin(gameObject, 1, other.transform.position,true);
				gameObject.GetComponent<BoxCollider>().enabled = false;
				other.gameObject.GetComponent<BoxCollider>().enabled = false;
				gameObject.transform.parent.gameObject.GetComponent<UIDragObject>().enabled = false;
				Singleton<GameManager>.Instance.stonesCounter++;
		}
		if (other.gameObject.tag == "stonePlace5" && gameObject.tag == "stone5") {
				TweenPosition.Begin(gameObject, 1, other.transform.position,true);
				gameObject.GetComponent<BoxCollider>().enabled = false;
				other.gameObject.GetComponent<BoxCollider>().enabled = false;
				gameObject.transform.parent.gameObject.GetComponent<UIDragObject>().enabled = false;
				Singleton<GameManager>.Instance.stonesCounter++;
		}
	}

	public void onStonePressed(){
		// Lights the circle at index stone number minus one, for example stone3 lights
		// redCircles[2].
		gesture.SetActive(false);

		if(gameObject.tag == "stone1"){
			redCircles[0].SetActive(true);
		}
		
		if(gameObject.tag == "stone2"){
			redCircles[1].SetActive(true);
		}
		
		if(gameObject.tag == "stone3"){
			redCircles[2].SetActive(true);
		}
		
		if(gameObject.tag == "stone4"){
			redCircles[3].SetActive(true);
		}
		
		if(gameObject.tag == "stone5"){
			redCircles[4].SetActive(true);
		}


	}

	public void onStoneReleased(){
		// Release clears all five circles whichever stone was pressed, so redCircles needs at
		// least five entries.
		redCircles[0].SetActive(false);
		redCircles[1].SetActive(false);
		redCircles[2].SetActive(false);
		redCircles[3].SetActive(false);
		redCircles[4].SetActive(false);
	}

}
