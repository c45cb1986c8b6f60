/*
 * Forwards tee-position button clicks and the ready-for-shot click to the closest-to-pin game
 * object handed in through Setup. Setup must run before any click handler, because each handler
 * calls straight into that stored object.
 */
using UnityEngine;

public class UI_ClosestToPin : MonoBehaviour {
	
	private GameTypeClosestToPin gtClosestToPin;
	
	void Awake() {
		
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void Setup(GameTypeClosestToPin cGameTypeClosestToPin) {
		if(cGameTypeClosestToPin == null) {
			Debug.LogError("Zomg, there is no closest to pin class!! Prepare for bad things.");	
		}
		
		gtClosestToPin = cGameTypeClosestToPin;
	}
	
	public void OnClickForwardTee() {
		Debug.Log ("Moved the pin to the forward position");
		gtClosestToPin.MoveTeeForward();	
	}
	
	public void OnClickMiddleTee() {
		Debug.Log ("Moved the pin to the middle position");
		gtClosestToPin.MoveTeeMiddle();	
	}
	
	public void OnCLickChamionshipTee() {
		Debug.Log ("Moved the pin to the Championship position");
		gtClosestToPin.MoveTeeChampionship();	
	}
	
	public void OnClickPlayerReadyForShot() {
		// Only ever passes true; nothing in this class clears the ready flag.
		gtClosestToPin.SetPlayerReadyForShot(true);	
	}
	
}
