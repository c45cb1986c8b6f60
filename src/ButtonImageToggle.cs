using UnityEngine;

/// <summary>
/// One club button of a ClubPopUp: its label, club type and tracer colour dot. A click selects its
/// club in the pop-up that owns it.
/// </summary>
public class ButtonImageToggle : MonoBehaviour
{
	public UILabel buttonText;
	public UISprite clubColorDot;
	public Club.CLUB_TYPE clubType;

	ClubPopUp popUp;

	public void SetPopUp(ClubPopUp owner)
	{
		popUp = owner;
	}

	void OnClick()
	{
		if (popUp != null)
		{
			popUp.SetSelectedClub(buttonText.text, clubType, this);
		}
	}

	public void SetClubColorSprite(string spriteName)
	{
		clubColorDot.spriteName = spriteName;
		clubColorDot.gameObject.SetActive(true);
	}

	public void ResetClubColorSprite()
	{
		clubColorDot.gameObject.SetActive(false);
	}

	//A compare button takes the label ("DRIVER #2") and type of the club it compares.
	public void SetClubCompareData(string label, Club.CLUB_TYPE type)
	{
		buttonText.text = label;
		clubType = type;
	}
}
