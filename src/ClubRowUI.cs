/*
 * Lays out one club row against the club header and fills it in. SetUpColumsToHeader sizes the
 * background to the header width and the row height, then places the name label and the type icon
 * at the centres of columns 0 and 1. The other methods change the row's text, colours and icon
 * state.
 */
using UnityEngine;

/// <summary>
/// The filled part of a club row: background, club name in the first column, and the type icon and
/// label (ClubIconUIManager) in the second.
/// </summary>
public class ClubRowUI : MonoBehaviour
{
	public UISprite background;
	public UILabel nameLabel;
	public ClubIconUIManager clubIcon;
	public GameObject editButton;

	/// <summary>
	/// The add/remove state belongs to the icon; the row keeps no copy of it.
	/// </summary>
	public bool isAddRemoveActive { get { return clubIcon.isAddRemoveActive; } }

	public void SetUpColumsToHeader(int rowHeight, Club club)
	{
		ClubHeaderBar header = ClubUIManager.instance.headerBar;
		background.width = header.width;
		background.height = rowHeight;

		// Only x comes from the header, so y and z reset to 0 relative to the row's parent.
		nameLabel.transform.localPosition = new Vector3(header.GetColumnDataPosition(0).x, 0, 0);
		clubIcon.transform.localPosition = new Vector3(header.GetColumnDataPosition(1).x, 0, 0);
		// The icon gets one column's width from integer division: the default 1000 wide with 2
		// columns gives 500.
		clubIcon.SetUp(header.width / header.numColumns, rowHeight, 0, club);
	}

	public void SetNameLabel(string clubName)
	{
		nameLabel.text = clubName;
	}

	public void SetClubTypeAndNumber(string typeText, string number)
	{
		clubIcon.UpdateClubNumberAndType(number, typeText);
	}

	public void SetEditClubActive(bool isActive)
	{
		editButton.SetActive(isActive);
	}

	public void SetBGColor(Color color)
	{
		background.color = color;
	}

	public void SetTextColor(Color color)
	{
		nameLabel.color = color;
		clubIcon.SetTextColor(color);
	}

	public void ResetClubRow()
	{
		clubIcon.Reset();
	}

	public void ActivateClubTypeIconSlide()
	{
		clubIcon.ActivateAddRemove();
	}
}
