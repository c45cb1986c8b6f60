/*
 * Lazily builds one wrapper for the play-again panel and its winner label, both found by name on
 * the first access to instance. The constructor runs the panel's Awake itself, so
 * UI_PlayAgain.instance is set and the panel is hidden before anything reads the flags.
 */
using UnityEngine;

public class UI_PlayAgainManager {
	
	private UI_PlayAgain playAgainScript;
	
	private UILabel winnerNameLabel;
	
	private UI_PlayAgainManager() {
		
		playAgainScript = CManagerTrackedGameObjects.instance.FindGameObject("Panel_UI_PlayAgain").GetComponent<UI_PlayAgain>();
		playAgainScript.Awake();
		playAgainScript.gameObject.SetActive(false);
		
		winnerNameLabel = CManagerTrackedGameObjects.instance.FindGameObject("Label_WinnerName_PG").GetComponent<UILabel>();
	}
	
	private static UI_PlayAgainManager _instance = null;
	
	public static UI_PlayAgainManager instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = new UI_PlayAgainManager();
			}
			
			return _instance;
		}
	}
	
	public string winnerName
	{
		set {
			winnerNameLabel.text = value;	
		}	
	}
	
	public bool isActive {
		get {
			return playAgainScript.gameObject.activeInHierarchy;	
		}
	}
	
	public bool isPlayAgain {
		get {
			return playAgainScript.isPlayAgain;
		}
	}
	
	public bool isNewGame {
		get {
			
			return playAgainScript.isNewGame;	
		}	
	}
	
	public void SetActive(bool active) {
		playAgainScript.gameObject.SetActive(active);	
	}
	
	public void Reset() {
		
		playAgainScript.Reset();	
		
	}
	
	/// <summary>
	/// After this, the next access finds the objects again and hides the panel.
	/// </summary>
	public void Destroy() {
		_instance = null;
	}
}
