using UnityEngine;

public class MPLeaderboardUIManager : MonoBehaviour
{
	public UILabel winnerLabel;
	
	// Use this for initialization
	void Start () 
	{
		// Place 1 is the winner; the name is upper-cased for the label.
		winnerLabel.text = "WINNER " + CGameScoreCard.instance.GetPlayerNameAtLeaderboardPlace(1).ToUpper();
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

}
