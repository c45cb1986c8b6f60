/*
 * Records the player's choice on the play-again panel as two exclusive flags, which
 * UI_PlayAgainManager reads. While the panel is enabled it hides toggleObjects, and it shows them
 * again when the panel is disabled.
 */
using UnityEngine;

public class UI_PlayAgain : MonoBehaviour {

	public GameObject[] toggleObjects;
	
	private static UI_PlayAgain _instance = null;
	
	public static UI_PlayAgain instance {
		get {
			
			return _instance;	
		}
	}
	
	private bool _playAgain = false;
	
	private bool _newGame = false;
	
	public bool isPlayAgain {
		get {
			return _playAgain;	
		}
	}
	
	public bool isNewGame {
		get {
			return _newGame;	
		}
	}
	
	void OnEnable() {
	   foreach(UnityEngine.GameObject g in toggleObjects) {
			g.SetActive(false);	
		}
	}

	void OnDisable() {
	   foreach(UnityEngine.GameObject g in toggleObjects) {
			g.SetActive(true);	
		}
	}
	
	public void Awake() {
		// UI_PlayAgainManager may call this by hand before Unity does at the first activation;
		// only the first call hides the panel.
		if (_instance == this) return;
		_instance = this;
		transform.gameObject.SetActive(false);
		
	}
	
	/// <summary>
	/// Setting one flag clears the other, so at most one is true at a time; Reset clears both.
	/// </summary>
	public void PlayAgain() {
		
		_playAgain = true;
		_newGame = false;
		
	}
	
	public void NewGame()
	{
		
		_newGame = true;
		_playAgain = false;
		
	}
	
	public void Reset()
	{
		
		_playAgain = false;
		_newGame = false;
		
	}
	
}
