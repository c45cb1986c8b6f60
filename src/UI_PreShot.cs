/*
 * Shows the pre-shot panel with the player's name, the shot number and a row of per-round score
 * cards. The first call to SetScoresForRoundsAndTurns clones one card per round from a hidden
 * template, lays the cards out and keeps them; later calls only refresh the labels and scores.
 * Reset destroys the clones so the next call lays out a fresh set, and Destroy also drops the
 * lazily created instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_PreShot {
	
	private GameObject panel_UI_RoundsAndTurns;
	
	private UILabel playerNameLabel;
	private UILabel shotNumLabel;
	private UILabel scoreLabel;
	
	private GameObject panel_UI_GameRoundMaster;
	private GameObject panel_UI_GameRoundMasterMini;
	private bool roundsPanelInitialized = false;
	
	private IList<CMiniScoreCard> roundsScoreCards;
	
	private float padding = 3.0f;
	
	/// <summary>
	/// Finds the panels by name and hides the outer panel and both card templates; the templates
	/// stay hidden and act only as clone sources.
	/// </summary>
	private UI_PreShot() {
		panel_UI_RoundsAndTurns = CManagerTrackedGameObjects.instance.FindGameObject("Panel_UI_RoundsAndTurns");
		panel_UI_RoundsAndTurns.SetActive(false);
		playerNameLabel = CManagerTrackedGameObjects.instance.FindGameObject("PlayerName").GetComponent<UILabel>();
		shotNumLabel = CManagerTrackedGameObjects.instance.FindGameObject("NextShotLabel").GetComponent<UILabel>();
		
		
		
		panel_UI_GameRoundMaster = CManagerTrackedGameObjects.instance.FindGameObject("GameRound_Master");
		panel_UI_GameRoundMasterMini = CManagerTrackedGameObjects.instance.FindGameObject("GameRound_Master_mini");
		panel_UI_GameRoundMaster.SetActive(false);
		panel_UI_GameRoundMasterMini.SetActive(false);
	}
	
	private static UI_PreShot _instance = null;
	
	public static UI_PreShot instance {
		get {
			if(_instance == null) {
				_instance = new UI_PreShot();	
			}
			
			return _instance;
		}
	}
	
	public bool isActive {
		get {
			return panel_UI_RoundsAndTurns.activeInHierarchy;	
		}
	}
	
	//turn off/on
	public void SetActive(bool active) {
		
		panel_UI_RoundsAndTurns.SetActive(active);
	}
	
	//set scores
	public void SetScoresForRoundsAndTurns(string playerName, IList<int> roundScores, int maxRounds, CGameScoreCard.POINTS_TYPE pointsType, uint currentRound) {
		
		
		
		// maxRounds and pointsType shape the layout only on the first call after Reset; later
		// calls with other values reuse the existing cards.
		GameObject masterObj = panel_UI_GameRoundMaster;
		if(!roundsPanelInitialized) {
			
			float tempX = 0;
			float tempY = 0;
			float masterX = masterObj.transform.localPosition.x;
			float masterY = masterObj.transform.localPosition.y;
			
			//change the masterObj if there are 6 rounds
			if((int)maxRounds == 6) {
				// The six-round case clones the mini template and measures positions from it
				// instead.
				masterObj = panel_UI_GameRoundMasterMini;
				masterX = masterObj.transform.localPosition.x;
				masterY = masterObj.transform.localPosition.y;
				
			}
			
			//point type
			string pType = string.Empty;
			
			// Yards show YDS and points show PTS. Inches get no suffix because SetScore writes
			// feet and inch marks itself.
			switch(pointsType) {
				
				case CGameScoreCard.POINTS_TYPE.YARDS:
					pType = "YDS";
				break;
				
				case CGameScoreCard.POINTS_TYPE.POINTS:
					pType = "PTS";
				break;
				
				case CGameScoreCard.POINTS_TYPE.INCHES:
					pType = string.Empty;
				break;
				
		   
			};
			
			float extraSpaceY = 124.0f;//extra room for three more score cards + padding
			
			roundsScoreCards = new List<CMiniScoreCard>();
			int z = 0;
			// Cards start at the template's origin, so localPosition.x is 0 and each x is the
			// template x plus whole card widths. The first three cards share one row; from the
			// fourth card on, z restarts at 0 and i/3 picks the row. Example with width 100: card
			// 2 sits at masterX+103, and card 4 sits at masterX and masterY-127.
			for(int i = 0; i < maxRounds; i++) {
				roundsScoreCards.Add(new CMiniScoreCard());
				roundsScoreCards[i].SetUp(masterObj,pType);
				// Rounds are labelled from 1.
				roundsScoreCards[i].roundNum = (uint)i+1;
				
				if(i >= 3) {
					tempX = masterX + roundsScoreCards[i].localPosition.x + ((roundsScoreCards[i].panelWidth + padding)*z);
					tempY = masterY - (extraSpaceY*(int)(i/3) + padding);
					
					z++;
				} else {
					tempX = masterX + roundsScoreCards[i].localPosition.x + ((roundsScoreCards[i].panelWidth + padding)*i);
					tempY = masterY;

				}
			    
				roundsScoreCards[i].localPosition = new Vector3(tempX, tempY, 0.0f);
				
			}
			
			roundsPanelInitialized = true;
		}
		
		shotNumLabel.text = "SHOT " + currentRound;
		//player name
		playerNameLabel.text = playerName.ToUpper();
		
		// Each score fills the card with the same index, so roundScores must not hold more entries
		// than the cards built on the first call. Cards past its end keep their earlier display.
		for(int i = 0; i < roundScores.Count; i++) {
			roundsScoreCards[i].SetScore(roundScores[i], pointsType);
			
		}
		
	}
	
	public void Reset() {
		// Without a layout there are no cards to destroy, so repeated calls do nothing.
		if(roundsPanelInitialized) {
			
			for(int i = 0; i < roundsScoreCards.Count; i++)
			{
				roundsScoreCards[i].Destroy();	
			}
			
			roundsScoreCards.Clear();
			
			roundsPanelInitialized = false;
		}
	}
	
	public void Destroy() {
		Reset();
		_instance = null;
	}
	
	/// <summary>
	/// One cloned score card: its labels and score panels, found by name in the clone's
	/// UI_GameRoundPanelObjects list.
	/// </summary>
	private class CMiniScoreCard {
		private GameObject panelParent;
		
		private UILabel roundNumLabel;
		
		
		private UILabel scoreLabel;
		private GameObject panelNoScore;
		private GameObject panelScore;
		
		//point type
		private UILabel scoreTypeLabel;
		
		public CMiniScoreCard() {
			
		}
		
		public Vector3 localPosition {
			get {
				return panelParent.transform.localPosition;	
			}
			set {
				panelParent.transform.localPosition = value;	
			}
		}
		
		/// <summary>
		/// Read from the sprite behind the round number; setting it widens that sprite, the score
		/// sprite and the no-score panel.
		/// </summary>
		public uint panelWidth {
			get {
				return (uint)roundNumLabel.gameObject.transform.parent.gameObject.GetComponent<UISprite>().width;
			}
			set {
				roundNumLabel.gameObject.transform.parent.gameObject.GetComponent<UISprite>().width = (int)value;
				
				scoreLabel.gameObject.transform.parent.gameObject.GetComponent<UISprite>().width = (int)value;
				panelNoScore.GetComponent<UISprite>().width = (int)value;
				
			}	
		}
		
		//round num
		public uint roundNum {
			
			set {
				roundNumLabel.text = string.Empty + value;	
			}
		}
		
		//point type
		public string scoreType {
			set {
				scoreTypeLabel.text = string.Empty + value;	
			}	
		}
		
		public bool isActive {
			get {
				return panelParent.activeInHierarchy;
			}
			
		}
		
		public void SetUp(GameObject prefabMaster, string scoreTypeDisplay)
		{
			
			// Each card is its own clone. Reparenting puts it beside the template, so positions
			// share the template's space.
			panelParent = GameObject.Instantiate(prefabMaster) as GameObject;
			
			panelParent.SetActive(true);
			
			panelParent.transform.parent = prefabMaster.transform.parent;
		
			// Reset to scale one at the origin; the layout code adds its offsets from here.
			panelParent.transform.localScale = Vector3.one;
			panelParent.transform.localPosition = Vector3.zero;
			
			UI_GameRoundPanelObjects uiPanelObjs = panelParent.GetComponent<UI_GameRoundPanelObjects>();
			
			roundNumLabel = FindObjectFromList("Label_RoundNum", uiPanelObjs.panelObjects).GetComponent<UILabel>();
			
			panelNoScore = FindObjectFromList("Texture_RoundScore_None", uiPanelObjs.panelObjects);
			// A new card starts out showing no score.
			panelNoScore.SetActive(true);
			
			panelScore = FindObjectFromList("Texture_RoundScore", uiPanelObjs.panelObjects);
			panelScore.SetActive(false);
			
			scoreLabel = FindObjectFromList("Label_RoundScore", uiPanelObjs.panelObjects).GetComponent<UILabel>();
			scoreTypeLabel = FindObjectFromList("Label_RoundScoreType", uiPanelObjs.panelObjects).GetComponent<UILabel>();
			scoreTypeLabel.text = scoreTypeDisplay;
			
		}
		
		/// <summary>
		/// Linear search by exact name; logs and returns null when no entry matches.
		/// </summary>
		private GameObject FindObjectFromList(string name, GameObject[] list) {
			
			for(int i = 0;i < list.Length;i++) {
				
				if(list[i].name == name) {
					return list[i];	
				}
			}
			
			Debug.Log("Failure");
			return null;
		}
		
		public void SetScore(int score, CGameScoreCard.POINTS_TYPE pointsType) {
			
			// int.MaxValue and int.MinValue mean no score was recorded, and they bring back the
			// empty panel.
			if(score == int.MaxValue || score == int.MinValue) {
				panelNoScore.SetActive(true);
				panelScore.SetActive(false);	
			} else {
				
				//inches conversion
				if((int)pointsType == (int)CGameScoreCard.POINTS_TYPE.INCHES) {
					
					int tempFeet, tempInches;
					// Integer division splits inches into feet; for example, 30 becomes 2 feet and
					// 6 inches, shown as 2'6".
					tempFeet = (int)(score/12);
					tempInches = score - (tempFeet*12);
					
					scoreLabel.text = string.Empty + tempFeet + "'" + tempInches + "\"";
					
				} else {
					scoreLabel.text = string.Empty + score;
				}
				
				panelNoScore.SetActive(false);
				panelScore.SetActive(true);	
			}
		}
		
		public void SetActive(bool active) {
			panelParent.SetActive(active);	
		}
		
		public void Destroy()
		{
			
			// Removes only this clone; the template is untouched.
			GameObject.Destroy(panelParent);
			
		}
		
		
	}
}
