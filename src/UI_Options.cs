/*
 * Drives the challenge-settings screen: it records player count, handedness, rounds, yards to pin
 * and difficulty, and exposes them for the game to read. InitialSetUp must run first; it shows the
 * header for the current game type and builds two ordered page lists, one for single player and
 * one for multiplayer. NextPage and PreviousPage step through the list chosen by DoSPGameOptions
 * or DoMPGameOptions, using one shared index, and the multiplayer path checks the player count and
 * handedness before it advances. A SetUp method for the chosen game stores its settings and shows
 * a tutorial, and five seconds later the game is marked ready if anyone is playing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_Options : MonoBehaviour {

	private PLAYER_SELECT playerSelect;
	
	/// <summary>
	/// Ordered pages for each mode; both lists share panelListIterator as the index of the page now
	/// shown.
	/// </summary>
	private List<GameObject> panelListSP;
	private List<GameObject> panelListMP;
	
	private int panelListIterator = 0;
	
	public GameObject playerSelectPanel;
	public GameObject numPlayersPanel;
	public GameObject handnessPanel;
	
	public GameObject closestToPinSetting;
	public GameObject longDriveSettings;
	public GameObject targetPracticeSettings;
	
	public GameObject closestToPinSettingMulti;
	public GameObject longDriveSettingsMulti;
	public GameObject targetPracticeSettingsMulti;
	
	public GameObject closestToPinHeader;
	public GameObject longDriveHeader;
	public GameObject targetPracticeHeader;

	/// <summary>
	/// One toggle per multiplayer seat, in seat order; toggle i feeds slot i of _playerHandedness.
	/// </summary>
	public Toggle[] handednessToggles;
	
	public Toggle closestToPinHandnessToggle;
	public Toggle longDriveHandnessToggle;
	public Toggle targetPracticeHandnessToggle;
	
	//used to turn off anchors while the tutorial is running
	public GameObject Anchors;
	
	public TutorialPopUp tutorial;
	
	/// <summary>
	/// Set by the first instance's Awake; later copies destroy themselves, so this keeps pointing
	/// at the first object.
	/// </summary>
	private static UI_Options _instance = null;
	
	public static UI_Options instance {
		get {
			return _instance;	
		}
	}
	
	bool startGame = false;
	
	private enum PLAYERNUMS {
		ZERO = 0,
		ONE,
		TWO,
		THREE,
		FOUR,
		FIVE,
		SIX
	}
	
	/// <summary>
	/// These defaults apply when no SetUp method has run: three rounds and 150 yards.
	/// </summary>
	private int numberOfRounds = 3;
	private int yardsToPin = 150;
	
	private GameTypeLongDrive.LONGDRIVE_DIFFICULTY longDriveDifficulty = GameTypeLongDrive.LONGDRIVE_DIFFICULTY.EASY;
	/// <summary>
	/// Holds the enum's zero value until SetUpTargetPractice receives a difficulty from 1 to 3.
	/// </summary>
	private GameTypeTarget.TARGET_DIFFICULTY targetDifficulty;
	
	private int _playersPlaying;
	/// <summary>
	/// Six slots where true means left-handed; index 0 is player 1.
	/// </summary>
	private IList<bool> _playerHandedness;
	
	private bool _shutDownRequested;
	
	void Awake() {
		// When another object already holds the instance, this copy is destroyed and skips the
		// initialisation below.
		if(_instance != null && CheckDuplicates()) {
			return;	
		}
		
		_instance = this;
		
		_playerHandedness = new List<bool>();
		//prefilling the Array with 0	
		
		for(int i = 0; i < 6; i++) {
			_playerHandedness.Add(false);
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		// Repeats the duplicate check every frame; on the object that holds the instance it does
		// nothing.
		CheckDuplicates();
	}
	
	private bool CheckDuplicates() {
		
		//want only one manager
		if(instance != null && instance.gameObject != gameObject) {
			Destroy(gameObject);
			return true;
		}
		
		return false;
	}
	
	public void InitialSetUp()
    {
        // Relies on CGameManager.instance already holding the chosen game type. Practice only sets
        // one player, and the other three types reveal their header.
        switch (CGameManager.instance.currentGameType)
        {
            case CGameManager.GAME_RULES_TYPE.PRACTICE:

                SetUpPracticeMode();
                
				break;

            case CGameManager.GAME_RULES_TYPE.BULLSEYE:

                targetPracticeHeader.gameObject.SetActive(true);
                
                break;
				
            case CGameManager.GAME_RULES_TYPE.CLOSEST_TO_PIN:
			
                closestToPinHeader.gameObject.SetActive(true);
				
                break;
				
            case CGameManager.GAME_RULES_TYPE.LONG_DRIVE:

                longDriveHeader.gameObject.SetActive(true);

                break;
        }
		
		// Appends pages to the lists without clearing them first.
		SetUpPanelList();
		
	}
	
	
	private void StartGame() {
		
		// Only a positive player count sets the start flag; with zero players the game never
		// becomes ready.
		if(_playersPlaying > 0)  {
			startGame = true;	
		}
		
	}
	
	public bool isReadyForGameStart {
		get {
			return startGame;	
		}
	}
	
	public int playersPlaying {
		get {
			return _playersPlaying;	
		}	
	}
	
	public GameTypeLongDrive.LONGDRIVE_DIFFICULTY GetDifficultyLongDrive() {
		return longDriveDifficulty;
	}

	public GameTypeTarget.TARGET_DIFFICULTY GetDifficultyTarget() {
		return targetDifficulty;
	}

	
	public int GetYardsToPin() {
		return yardsToPin;	
	}
	
	public int GetNumberOfRounds() {
		return numberOfRounds;	
	}
	
	public bool IsSinglePlayerGame() {
		// playerSelect starts at ROOT, so this stays false until DoSPGameOptions runs.
		return playerSelect == PLAYER_SELECT.SINGLE_PLAYER;	
	}
	
	public bool shutDownRequested {
		get {
			return _shutDownRequested;	
		}
	}
	
	private void SetUpPracticeMode() {
		_playersPlaying = 1;
	}
	
	public void SelectTwoPlayerGame() {
		_playersPlaying = 2;
	}
	
	public void SelectThreePlayerGame() {
		_playersPlaying = 3;
	}
	
	public void SelectFourPlayerGame() {
		_playersPlaying = 4;
	}
	
	public void SelectFivePlayerGame() {
		_playersPlaying = 5;
	}
	
	public void SelectSixPlayerGame() {
		_playersPlaying = 6;
	}
	
	/// <summary>
	/// Rebuilds handedness from scratch: all six slots are set to right, slot 0 becomes left if the
	/// stored profile is left-handed, and then each seat whose toggle shows LEFT becomes left.
	/// Example: with a right-handed profile and toggles 1 and 2 on LEFT, players 2 and 3 are
	/// left-handed.
	/// </summary>
	private void UpdatePlayerHandednessArray() {
		
		for(int i = 0; i < _playerHandedness.Count; i++) {
			_playerHandedness[i] = false;
		}
		
		if(ApplicationDataManager.instance != null) {
			
			if(ApplicationDataManager.instance.GetPlayerHandednessIsLefty()) {
				// Slot 0 ends up left if either the profile or the first toggle says left.
				_playerHandedness[0] = true;
				
			}
		}
		
		// Slots were cleared above, so a toggle switched back to right makes its player right.
		for(int i = 0; i < handednessToggles.Length; i++) {
			
			if(handednessToggles[i].toggleState == Toggle.STATE.LEFT) {
				
				// Keeps a toggle beyond the six slots from indexing past the list.
				if(i < _playerHandedness.Count) {
					_playerHandedness[i] = true;
				}
			}
			
		}
		
		// Also sets the three single-player toggles to match the profile.
		SetSinglePlayerHandToggle();
		
	}
	
	/// <summary>
	/// player is 1-based: player 1 reads slot 0 and player 6 reads slot 5. Zero and anything above
	/// 6 log an error and return false.
	/// </summary>
	public bool GetPlayerHandedness(int player) {
		if(player == 0 || player > 6) {
			Debug.LogError("UI_Options.GetPlayerHandedness, value out of bounds. returning false: " + player);
			return false;
		}
		
		
		return _playerHandedness[player - 1];
	}
	
	void SetSinglePlayerHandToggle() {
		
		// Without a data manager or a loaded profile, the single-player toggles keep whatever
		// state they had.
		if(ApplicationDataManager.instance != null && ApplicationDataManager.instance.currentPlayerProfile != null) {
			if(ApplicationDataManager.instance.GetPlayerHandednessIsLefty()) {
				closestToPinHandnessToggle.SetState(Toggle.STATE.LEFT);
				longDriveHandnessToggle.SetState(Toggle.STATE.LEFT);
				targetPracticeHandnessToggle.SetState(Toggle.STATE.LEFT);
				
			} else {
				
				closestToPinHandnessToggle.SetState(Toggle.STATE.RIGHT);
				longDriveHandnessToggle.SetState(Toggle.STATE.RIGHT);
				targetPracticeHandnessToggle.SetState(Toggle.STATE.RIGHT);
				
			}
		}
		
	}
	
	public void ExitSession() {
		if(CGameManager.instance != null) {
			
			CGameManager.instance.RequestShutdown(false);
			
		}
	}
	
	/// <summary>
	/// difficulty is 1 for easy, 2 for medium and 3 for hard; any other number keeps the previous
	/// difficulty. All three SetUp methods follow the same order: store the settings, show the
	/// tutorial, hide Anchors, then start the Wait timer.
	/// </summary>
	public void SetUpTargetPractice(int numRounds, int difficulty, int ydsToPin) {
		
		numberOfRounds = numRounds;
		yardsToPin = ydsToPin;
		
		switch(difficulty)
		{
		case 1:
			//easy
			targetDifficulty = GameTypeTarget.TARGET_DIFFICULTY.EASY;
			break;
		case 2:
			//medium
			targetDifficulty = GameTypeTarget.TARGET_DIFFICULTY.MEDIUM;
			break;
		case 3:
			//hard
			targetDifficulty = GameTypeTarget.TARGET_DIFFICULTY.HARD;
			break;		 
		}
		
		
		tutorial.PupUpTutorial("WELCOME TO TARGET PRACTICE","You will have " + numRounds + " shots to score the highest score!");
		
		Anchors.SetActive(false);
		
		// Started by name, so the coroutine method must keep the name Wait.
		StartCoroutine("Wait");
	}
	
	/// <summary>
	/// Uses the same 1 to 3 mapping as target practice; yards to pin are left unchanged.
	/// </summary>
	public void SetUpLongDrive(int numRounds, int difficulty) {
		numberOfRounds = numRounds;
		
		switch(difficulty)
		{
		case 1:
			//easy
			longDriveDifficulty = GameTypeLongDrive.LONGDRIVE_DIFFICULTY.EASY;
			break;
		case 2:
			//medium
			longDriveDifficulty = GameTypeLongDrive.LONGDRIVE_DIFFICULTY.MEDIUM;
			break;
		case 3:
			//hard
			longDriveDifficulty = GameTypeLongDrive.LONGDRIVE_DIFFICULTY.HARD;
			
			break;		 
			
		}
		
		tutorial.PupUpTutorial("WELCOME TO LONGEST DRIVE"," You will have " + numRounds + " shots. Try to beat your longest drive!");
		
		Anchors.SetActive(false);
		
		StartCoroutine("Wait");
	}
	
	/// <summary>
	/// This mode has no difficulty; only rounds and yards to pin are stored.
	/// </summary>
	public void SetUpClosestToPin(int numRounds, int ydsToPin) {
		numberOfRounds = numRounds;
		yardsToPin = ydsToPin;
		
		tutorial.PupUpTutorial("WELCOME TO CLOSEST TO PIN","You will have " + numRounds + " shots to reach the pin. The shot that's the closest will be your best score!");
		
		Anchors.SetActive(false);
		
		StartCoroutine("Wait");
	}
	
	/// <summary>
	/// Shows the handedness page over the three multiplayer settings pages without moving
	/// panelListIterator.
	/// </summary>
	public void SettingsToToggles()
	{
		handnessPanel.SetActive(true);
		
		closestToPinSettingMulti.SetActive(false);
		targetPracticeSettingsMulti.SetActive(false);
		longDriveSettingsMulti.SetActive(false);
	}
	
	/// <summary>
	/// Runs once per SetUp call; several calls start several timers, and each one ends in
	/// StartGame.
	/// </summary>
	private IEnumerator Wait()
    {
        yield return new WaitForSeconds(5.0f);
		
		StartGame();
    }
	
	public bool IsTotorialActive()
	{
		return tutorial.isActive();	
	}
	
	public void TurnOffTutorial()
	{
		tutorial.TurnOffPopUp();	
	}
	
	public void FadeOutTutorial()
	{
		tutorial.FadeOutPanel();	
	}
	
	/// <summary>
	/// Single player always means one player, and handedness is refreshed before the page changes.
	/// For a game type with a settings page, this moves from player select at index 0 to that page.
	/// </summary>
	public void DoSPGameOptions() {
		playerSelect = PLAYER_SELECT.SINGLE_PLAYER;
		
		_playersPlaying = 1;
		UpdatePlayerHandednessArray();
		
		NextPage();
	}
	
	public void DoMPGameOptions() {
		playerSelect = PLAYER_SELECT.MULTIPLAYER;
		NextPage();
	}
	
	/// <summary>
	/// In ROOT mode neither case matches and the page stays. In multiplayer, the special handling
	/// can refuse the step.
	/// </summary>
	public void NextPage() {
		switch(playerSelect) {
			case PLAYER_SELECT.SINGLE_PLAYER:
			MoveToNextPanel(panelListSP);
			break;
			
			case PLAYER_SELECT.MULTIPLAYER:
			if(NextPanelSpecialHandlingMP()) {
				MoveToNextPanel(panelListMP);
			}
			
			break;
		};
		
	}

	public void PreviousPage() {
		switch(playerSelect) {
			case PLAYER_SELECT.SINGLE_PLAYER:
			MoveToPreviousPanel(panelListSP);
			break;
			
			case PLAYER_SELECT.MULTIPLAYER:
			MoveToPreviousPanel(panelListMP);
			break;
		};
		
	}
	
	
	/// <summary>
	/// Hides the current page, steps forward, clamps at the last index and shows the result.
	/// Example: in a list of 4 at index 3, the same page is hidden and shown again.
	/// </summary>
	private void MoveToNextPanel(IList<GameObject> list) {
		
		list[panelListIterator].SetActive(false);
		
		
		panelListIterator++;
		
		if(panelListIterator >= list.Count) {
			panelListIterator = list.Count - 1;	
		}
			
		list[panelListIterator].SetActive(true);
		
	}
	
	/// <summary>
	/// Mirrors MoveToNextPanel but clamps at index 0.
	/// </summary>
	private void MoveToPreviousPanel(IList<GameObject> list) {
		
		list[panelListIterator].SetActive(false);
		
		
		panelListIterator--;
		
		if(panelListIterator < 0) {
			panelListIterator = 0;	
		}
			
		list[panelListIterator].SetActive(true);
		
	}
	
	/// <summary>
	/// Pages are matched by GameObject name, so the page objects need distinct names. Returning
	/// false keeps the player on the current page.
	/// </summary>
	private bool NextPanelSpecialHandlingMP() {
		
		if((panelListMP[panelListIterator]).name == (numPlayersPanel).name) {
			
			// Reads the count chosen on the page; below 2 the step is refused. Example: choosing 3
			// shows handednessToggles 0 to 2 and hides the rest.
			_playersPlaying = numPlayersPanel.GetComponent<NumPlayerSelect>().playersSelected;
			
			if(_playersPlaying >= 2) {
				
				
				foreach(Toggle t in handednessToggles) {
					t.gameObject.SetActive(false);
				}
				
				// Needs at least as many toggles as the selected player count.
				for(int i = 0; i < (int)_playersPlaying; i++) {
					handednessToggles[i].gameObject.SetActive(true);	
				}
				
				return true;
			} else {
				return false;	
			}
				
		} else if((panelListMP[panelListIterator]).name == (handnessPanel).name) {
			
			// Leaving the handedness page records the toggle states before the settings page
			// appears.
			UpdatePlayerHandednessArray();
			
		}
		
		return true;
	}
	
	private void ClearPanelList() {
		if(panelListSP != null) {
			panelListSP.Clear();
		}
		
		if(panelListMP != null) {
			panelListMP.Clear();
		}
		
		panelListIterator = 0;
	}
	
	/// <summary>
	/// Single-player pages are player select, then settings. Multiplayer pages are player select,
	/// player count and handedness, then settings. Practice adds no settings page, so its
	/// single-player list has only one page.
	/// </summary>
	private void SetUpPanelList() {
		
		if(panelListSP == null) {
			panelListSP = new List<GameObject>();
		}
		
		if(panelListMP == null) {
			panelListMP = new List<GameObject>();
		}
			
		//sp panels
		panelListSP.Add(playerSelectPanel);
		//mp panels
		panelListMP.Add(playerSelectPanel);
		panelListMP.Add(numPlayersPanel);
		panelListMP.Add(handnessPanel);
		
		switch(CGameManager.instance.currentGameType) {
			
			
			case CGameManager.GAME_RULES_TYPE.CLOSEST_TO_PIN:
				panelListSP.Add(closestToPinSetting);
				panelListMP.Add(closestToPinSettingMulti);
			break;
		
			case CGameManager.GAME_RULES_TYPE.LONG_DRIVE:
				panelListSP.Add(longDriveSettings);
				panelListMP.Add(longDriveSettingsMulti);
			break;
			
			case CGameManager.GAME_RULES_TYPE.BULLSEYE:
				panelListSP.Add(targetPracticeSettings);
				panelListMP.Add(targetPracticeSettingsMulti);
			break;
		};
		
	}
	
	public void Reset() {
		
		Debug.Log("Reset UI_Options: " + gameObject.name);
		
		CGameManager.instance.RequestShutdown(true);
	}
	
	public enum PLAYER_SELECT {
		ROOT,
		SINGLE_PLAYER,
		MULTIPLAYER
	}
}
