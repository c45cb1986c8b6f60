using UnityEngine;
using System.Collections.Generic;
using DalviRel.Security;

/// <summary>
/// Works as a pair with sibling. Selection and compare entries are copied into it.
/// </summary>
public class ClubPopUp : MonoBehaviour {
	public GameObject popUpPanel;
	public GameObject clubWood;
	public GameObject clubIron;
	public GameObject clubPutter;
	public GameObject clubHybrid;
	public GameObject clubNone;
	public UILabel currentClubLabel;
	public ButtonImageToggle[] buttons;
	public ButtonImageToggle[] compareClubButtons;
	public GameObject errorPanel;
	public UILabel errorLabel;
	private string error1 = "You must first hit at least 1 shot with a selected club before using the Club Compare feature.";
	private string error2 = "You have reached the maximum number of comparison clubs for this session.";
	[SerializeField]
	private ButtonImageToggle[] clubList = new ButtonImageToggle[12];
	/// <summary>
	/// Dot colour is picked by tracer index and wraps past the last entry.
	/// </summary>
	private string[] dotColors = new string[]{"white-dot","green-dot","orange-dot","blue-dot","yellow-dot","magenta-dot"};
	private GameObject _clubCompareButtonGameObject;

	public ButtonImageToggle dummyNoneClub;
	private Club.CLUB_TYPE oldType;
	/// <summary>
	/// Next free compare button, which is also the count of compare entries.
	/// </summary>
	private int clubCompareIndex; 
	public ClubPopUp sibling;
	public ButtonImageToggle currentSelectedClub;
	private List<string> compareClubNameList = new List<string>();

	// Use this for initialization
	void Awake () {
		if(buttons == null)
		{
			//grab all buttons that we clicked on
			buttons = popUpPanel.GetComponentsInChildren<ButtonImageToggle>();
		}
		//add popup list to button so they can refer back here
		foreach(ButtonImageToggle button in buttons)
		{
			button.SetPopUp(this);
		}
		ResetClubCompare();
	}

	void Start()
	{
		//if we don't have a club set, set the driver to be default
		if(currentSelectedClub == null)
		{		
			//for each button in our array of buttons
			foreach(ButtonImageToggle button in buttons)
			{
				//check to see if the button text is Driver
				if(button.buttonText.text == "DRIVER")
				{
					// Matches the label exactly and case-sensitively; the first button reading
					// DRIVER becomes the default.
					SetSelectedClub(button.buttonText.text,button.clubType,button);
					sibling.SetCurrentSelectedClub(button);
					break;
				}					
			}
		}
	}


	void Update () {
		//go through all buttons and if they were used to capture data, set their dots
		for(int i = 0; i < buttons.Length; i++)
		{
			//was this club the last club used to capture data
			if(ClubPopUpManager.instance.WasClubUsed(buttons[i].buttonText.text))
			{
				//save the name
				string clubname = buttons[i].buttonText.text;
				//get the index that I used this club to record
				int clubIndex = ClubPopUpManager.instance.GetClubTracerColorIndex(clubname);
				
				//set its dot's color
				SetClubColor(buttons[i],clubIndex);
			}
			else
			{
				buttons[i].ResetClubColorSprite();
			}
		}
		// Runs after the loop so the current club keeps a dot even if the loop reset it.
		SetClubColor(currentSelectedClub,ClubPopUpManager.instance.GetClubTracerColorIndex(currentSelectedClub.buttonText.text));
	}

	private void SetClubIcon(Club.CLUB_TYPE type, string clubName)
	{
		HideClubIcons();
		Club.CLUB_TYPE myType;
		//Some days from now, some guy may be annoyed at why sometimes we create a new club record and if passes in a driver type
		//will just search our known list and find the first driver club.
		//we must preserve the club name where the user created this club record if they passed in other
		if(type == Club.CLUB_TYPE.OTHER)
		{
			// OTHER has no icon of its own, so the last remembered type is shown.
			myType = oldType;
		}
		else
		{
			myType = type;
		}
		switch(myType)
		{
		case Club.CLUB_TYPE.NONE:
			clubNone.SetActive(true);
			break;
		case Club.CLUB_TYPE.DRIVER:
		case Club.CLUB_TYPE.WOOD:
			clubWood.SetActive(true);
			break;
		case Club.CLUB_TYPE.IRON:
		case Club.CLUB_TYPE.WEDGE:
		case Club.CLUB_TYPE.SAND_WEDGE:
			clubIron.SetActive(true);
			break;
		case Club.CLUB_TYPE.PUTTER:
			clubPutter.SetActive(true);
			break;
		case Club.CLUB_TYPE.HYBRID:
			clubHybrid.SetActive(true);
			break;
		}
		currentClubLabel.text = clubName;
	}
	
	//Passes the name and type from button press to the club popup manager
	public void SetSelectedClub(string name, Club.CLUB_TYPE type, ButtonImageToggle button)
	{
		currentSelectedClub = button;
		//If we select a club, then sets the other clubpopup's selected club
		sibling.SetCurrentSelectedClub(button);
		SetClubIcon(type,name);
		
		ClubPopUpManager.instance.SetClub(name,type);
		// oldType keeps the last type that is not OTHER.
		if(type != Club.CLUB_TYPE.OTHER)
		{
			oldType = type;
		}
		DismissClubPopUp();
	}

	public void SetCurrentSelectedClub(ButtonImageToggle button)
	{
		foreach(ButtonImageToggle cb in buttons)
		{
			// Matched by label text because each pop-up holds its own button objects.
			if(cb.buttonText.text == button.buttonText.text)
			{
				currentSelectedClub = cb;
				SetClubIcon(currentSelectedClub.clubType,currentSelectedClub.buttonText.text);
				break;
			}
		}
	}
	
	//Hides all club icons on display
	private void HideClubIcons()
	{
		clubIron.SetActive(false);
		clubWood.SetActive(false);
		clubPutter.SetActive(false);
		clubHybrid.SetActive(false);
		clubNone.SetActive(false);
	}
	
	public void DismissClubPopUp()
	{
		popUpPanel.SetActive(false);
	}
	
	public void AddClubToClubCompare(string clubName, Club.CLUB_TYPE type, int clubCount)
	{
		//If we have 1 or more of the same clubs, add the count
		compareClubNameList.Add(clubName);
		// The label is "name #count", which ClubCompare later cuts at '#'.
		compareClubButtons[clubCompareIndex].SetClubCompareData((clubName + " #" + clubCount),type);
		compareClubButtons[clubCompareIndex].gameObject.SetActive(true);
		clubCompareIndex++;
	}
	
	public void ClubCompare()
	{
		if(!MembershipManager.GetAccess(FeatureFlags.CLUB_COMPARE_OVERALL))
        {
            if (_clubCompareButtonGameObject == null)
            {
                // Found once by name and cached; the upgrade window is attached to that object's
                // parent.
                _clubCompareButtonGameObject = GameObject.Find("ClubCompareButton").transform.parent.gameObject;
            }

			MonoSingleton<UIData>.Singleton.UpgradeRequiredWindowData.Show( _clubCompareButtonGameObject,3f);     
			return;
		}		

		
		// Capacity is the number of compare buttons. Both pop-ups advance together, so they stay
		// in step.
		if(clubCompareIndex < compareClubButtons.Length)
		{
			//save the current
			ButtonImageToggle cb = currentSelectedClub;
			//if our current is a club that we are comparing
			if(currentSelectedClub.buttonText.text.Contains("#"))
			{
				//get rid of the index part of the club
				string currentClubname = string.Copy(currentSelectedClub.buttonText.text);
				for(int i = 0; i < currentClubname.Length; i++)
				{
					if(currentClubname[i] == '#')
					{
						// Same as Substring(0, i): "DRIVER #2" becomes "DRIVER ", and Trim drops
						// the space.
						currentClubname = currentClubname.Substring(0,currentClubname.Length - (currentClubname.Length - i));
						currentClubname = currentClubname.Trim();
						break;
					}
				}
				//Find the club button
				foreach(ButtonImageToggle c in buttons)
				{
					// If several buttons match, the last one wins.
					if(currentClubname.Equals(c.buttonText.text.Trim()))
					{
						cb = c;
					}
				}
			}
			//get next count
			int clubCount = 1;
			foreach(string n in compareClubNameList)
			{
				if(cb.buttonText.text.Equals(n))
				{
					clubCount++;
				}
			}
			AddClubToClubCompare(cb.buttonText.text,cb.clubType,clubCount);
			sibling.AddClubToClubCompare(cb.buttonText.text,cb.clubType,clubCount);
		}
		else
		{
			SetError(error2);
		}
	}
	//Does em have it? Yes? (-1): No? and theres room, (i): else (-1)
	private int CanAddClub(string name)
	{
		for(int i = 0; i < clubList.Length;i++)
		{
			//Could be that the buttonlist doesn't have a full 12 clubs and is null along the way to 12
			if(clubList[i] == null)
			{
				return i;
			}
			//We already have it
			else if(clubList[i].buttonText.text == name)
			{
				return -1;
			}
		}
		return -1;
	}
	//Is this club in our list of buttons? if it is return index
	private int IsClubInList(string name)
	{
		for(int i = 0; i < clubList.Length;i++)
		{
			//make sure its not null as youwill have names on the way up to 12
			if(clubList[i] != null && clubList[i].buttonText.text == name)
			{
				return i;
			}
		}
		//No its not in our list
		return -1;
	}
	
	//Changes the color of the club's dot according to which color we are up to
	public void SetClubColor(ButtonImageToggle cb, int index)
	{
		if(index >= dotColors.Length)
		{
			// With 6 colours, index 7 becomes 1, which gives green-dot.
			index = index % dotColors.Length;
		}
		cb.SetClubColorSprite(dotColors[index]);
	}
	
	public void removeFromList(ButtonImageToggle button)
	{
		for(int i = 0; i < clubList.Length; i++)
		{
			// Compared by reference; every slot holding this button is freed.
			if(clubList[i]== button)
			{
				clubList[i] = null;
			}
		}
	}
	
	private void SetError(string error)
	{
		errorLabel.text = error;
		errorPanel.SetActive(true);
	}
	
	/// <summary>
	/// Resets only this pop-up; the sibling keeps its own list.
	/// </summary>
	public void ResetClubCompare()
	{
		for(int i = 0; i < compareClubButtons.Length; i++)
		{
			compareClubButtons[i].gameObject.SetActive(false);
		}
		clubCompareIndex = 0;
		compareClubNameList.Clear();
	}
}
