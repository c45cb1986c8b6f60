using UnityEngine;

public class UIHUDPanelRightAnchor : MonoBehaviour 
{
	public PauseMenu practiceMenu;
	bool isAllowedVisible=true;
	
	// Update is called once per frame
	void Update () 
	{
		// Only practice games toggle this panel; other modes leave its active state unchanged.
		if(CGameManager.instance.currentGameType==CGameManager.GAME_RULES_TYPE.PRACTICE)
		{
			if(practiceMenu.gameObject.activeInHierarchy)
			{
				isAllowedVisible=false;
				gameObject.SetActive(isAllowedVisible);
			}
			else
			{
				isAllowedVisible=true;
				gameObject.SetActive(isAllowedVisible);
			}

		}
	}
}
