/*
 * Lazily creates one wrapper for the challenge-settings panel. The first access to instance finds
 * the panel by name and runs its InitialSetUp, so the page lists are built at that moment. The
 * getters read settings through the static UI_Options.instance, not through the panel found here.
 */
using UnityEngine;

public class UI_OptionsManager {
	
	private GameObject uiOptionsObject;
	
	private UI_OptionsManager() {
		uiOptionsObject = CManagerTrackedGameObjects.instance.FindGameObject("Panel_UI_ChallengeSettings");
		uiOptionsObject.GetComponent<UI_Options>().InitialSetUp();
	}
	
	private static UI_OptionsManager _instance = null;
	
	public static UI_OptionsManager instance {
		get {
			if(_instance == null) {
				_instance = new UI_OptionsManager();
			}
			
			return _instance;
		}
	}
	
	public void SetActive(bool active) {
		uiOptionsObject.SetActive(active);	
	}
	
	public bool isReadyForGameStart {
		get {
			return UI_Options.instance.isReadyForGameStart;	
		}
	}
	
	public int playersPlaying {
		get {
			return UI_Options.instance.playersPlaying;	
		}
	}
	
	public bool shutDownRequested {
		get {
			return UI_Options.instance.shutDownRequested;	
		}
	}
	
	public int YardsToPin {
		get {
			return UI_Options.instance.GetYardsToPin();
		}
	}
	
	public int NumberOfTurns {
		get {
			return UI_Options.instance.GetNumberOfRounds();
		}	
	}
	
	public GameTypeTarget.TARGET_DIFFICULTY DifficultyTarget {
		get {
			return UI_Options.instance.GetDifficultyTarget();
		}
	}
	
	public GameTypeLongDrive.LONGDRIVE_DIFFICULTY DifficultyLongDrive {
		get {
			return UI_Options.instance.GetDifficultyLongDrive();
		}
	}
	
	/// <summary>
	/// Clearing the static means the next access finds the panel and runs InitialSetUp again.
	/// </summary>
	public void Destroy() {
		_instance = null;
	}
}
