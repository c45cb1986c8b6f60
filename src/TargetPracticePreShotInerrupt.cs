using UnityEngine;


/* Allows the user to end the pre-shot camera 
 * when pressing on the player name field
 */

public class TargetPracticePreShotInerrupt : MonoBehaviour {
	private bool _userInterrupted;
	public bool userInterrupted
	{
		get {
			return _userInterrupted;
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Hiding this object ends the sweep; callers read userInterrupted and must call
	/// ResetUserInterrupted before the next shot.
	/// </summary>
	public void InterruptPreShotCamera()
	{
		_userInterrupted = true;
		this.gameObject.SetActive (false);
	}

	public void ResetUserInterrupted()
	{
		_userInterrupted = false;
		this.gameObject.SetActive (true);
	}
}
