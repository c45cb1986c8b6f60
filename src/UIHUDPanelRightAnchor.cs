using UnityEngine;

public class UIHUDPanelRightAnchor : MonoBehaviour 
{
	public PauseMenu practiceMenu;
	bool isAllowedVisible=true;
	
	// Update is called once per frame
	void Update () 
	{
		// Only practice games toggle this panel's content (its children, so this Update keeps running); other modes leave it unchanged.
		if(CGameManager.instance.currentGameType==CGameManager.GAME_RULES_TYPE.PRACTICE)
		{
			if(practiceMenu.gameObject.activeInHierarchy)
			{
				isAllowedVisible=false;
				NGUITools.SetActiveChildren(gameObject, isAllowedVisible);
			}
			else
			{
				isAllowedVisible=true;
				NGUITools.SetActiveChildren(gameObject, isAllowedVisible);
			}

		}
	}
}
