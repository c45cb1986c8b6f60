/*
 * Drives one row of a club list. SetUpRowData fills the row from a Club and picks its colours from
 * the page state that ClubUIManager reports, while SetStateEmpty hides the filled content so a
 * click on the row asks for the add-club panel instead. SetWhichBG sizes the background, dividers
 * and collider to the shared header bar. On the bag and graph pages a press previews the colour
 * change and a click commits it. FixedUpdate repaints the row from its current substate on each
 * physics step unless a press is being held.
 */
using UnityEngine;

public class ClubRow_Manager : MonoBehaviour 
{
	public ClubRowUI clubRowFilled;
	public UISprite rowDividerUpper, rowDividerLower, columnDividerMaster;
	System.Collections.Generic.List<UISprite> columnDividers;

	UISprite rowBG;
	
	BoxCollider myCollider;
	ClubHeaderBar header;
	public UILabel emptyLabel;
	/// <summary>
	/// Static, so every row shares this height. With 100, the background is 100 tall and the row
	/// dividers sit at y = -50 and y = +50.
	/// </summary>
	static int _rowHeight = 100;
	public int rowHeight
	{
		get { return _rowHeight;}
	}
	
	public ClubEditPanel editPanel;
	
	bool rowGraphIsHighLighted;
	public bool isHighLightedInGraphPage
	{
		get{return rowGraphIsHighLighted;}
	}
	
	Club ourClub;
	bool userHoldingButton;
	
	public Color rowFilledUnselectedColor;
	public Color rowFilledSelectedColor;
	public Color rowBGColorManageClubEquipped;
	public Color rowBGColorManageClubUnEquipped;
	public Color rowBGColorManageClubUnEuipping;
	
	Color rowFilledTextUnselectedColor = Color.black;
	Color rowFilledTextSelectedColor = Color.white;
	
	public enum ROW_MANAGED_SUBSTATE
	{
		EQUIPPED,
		UNEQUIPPED,
		UNEQUIPPING	
	}
	ROW_MANAGED_SUBSTATE manageState = ROW_MANAGED_SUBSTATE.UNEQUIPPED;
	public ROW_MANAGED_SUBSTATE manageSubState
	{
		get{return manageState;}
	}
	
	public enum ROW_MYBAG_SUBSTATE
	{
		HIDDEN,
		EMPTY,
		FILLED_UNSELECTED,
		FILLED_SELECTED,
	}
	ROW_MYBAG_SUBSTATE myBagState = ROW_MYBAG_SUBSTATE.EMPTY;
	
	int columnsToDisplay = 2;
	

	/// <summary>
	/// Caches components and creates the divider list the first time only, so repeated setup calls
	/// are cheap. It must run before SetWhichBG, which uses all of them.
	/// </summary>
	void Initialize ()
	{
		if (myCollider == null)
		{
			myCollider = gameObject.GetComponent<BoxCollider>();
		}
		
		if (rowBG == null)
		{
			rowBG = gameObject.GetComponent<UISprite>();
		}
		
		if (header == null)
		{
			header = ClubUIManager.instance.headerBar;
		}
		
		if (columnDividers == null)
		{
			columnDividers = new System.Collections.Generic.List<UISprite>();
		}
		// Puts the empty-row label at the x of header data column 1, so it lines up with the
		// filled rows' text.
		emptyLabel.transform.localPosition = new Vector3(header.GetColumnDataPosition(1).x,0,0);
	}
	
	void SetUpRowColumns()
	{
		clubRowFilled.SetUpColumsToHeader(_rowHeight,ourClub);
	}
	
	/// <summary>
	/// Order matters here: Initialize fills the cached references, SetWhichBG lays out the
	/// background, then the substates and colours are set, and the columns are built last from the
	/// stored club.
	/// </summary>
	public void SetUpRowData (Club club)
	{
		Initialize();
		
		ourClub = club;
		
		SetWhichBG();
		
		clubRowFilled.gameObject.SetActive(true);
		clubRowFilled.SetNameLabel(ourClub.clubName);
		clubRowFilled.SetClubTypeAndNumber(ourClub.type.asString,ourClub.number);
		
		myBagState = ROW_MYBAG_SUBSTATE.FILLED_UNSELECTED;
		// manageState mirrors the club's equipped flag so that FixedUpdate later repaints the
		// colour that matches the bag.
		if (ourClub.isEquipped)
		{
		manageState = ROW_MANAGED_SUBSTATE.EQUIPPED;
		}
		else
		{
			manageState = ROW_MANAGED_SUBSTATE.UNEQUIPPED;
		}
		
		switch(ClubUIManager.instance.whichPageState)
		{
			case ClubUIManager.MANAGE_CLUBS_STATE.MANAGE_CLUBS:
					clubRowFilled.SetEditClubActive(true);		
					if (ourClub.isEquipped)
					{
						DoStateEquipped();
					}
					else 
					{
						DoStateUnEquipped();
					}
			
					break;
					
			case ClubUIManager.MANAGE_CLUBS_STATE.MY_BAG:
			case ClubUIManager.MANAGE_CLUBS_STATE.CLUB_GRAPHS:
					clubRowFilled.SetEditClubActive(false);
					DoStateUnselected();
					break;
		}
		
		SetUpRowColumns();
	}
	
	public void SetStateEmpty ()
	{
		Initialize();
		
		clubRowFilled.gameObject.SetActive(false);
		myBagState = ROW_MYBAG_SUBSTATE.EMPTY;
	
		
		SetWhichBG();
	}
	
	
	void SetWhichBG ()
	{
		
		rowBG.width = header.width;
		rowBG.height = _rowHeight;
		
		// x follows the header so the row lines up with the header's columns, and y keeps the
		// row's own slot in the list.
		rowBG.transform.localPosition = new Vector3(header.transform.localPosition.x, gameObject.transform.localPosition.y, 0);
		
		switch(ClubUIManager.instance.whichPageState)
		{
			case ClubUIManager.MANAGE_CLUBS_STATE.MY_BAG:
			case ClubUIManager.MANAGE_CLUBS_STATE.CLUB_GRAPHS:
					
					// The collider is live only on the bag and graph pages, so rows can be
					// selected there but not on the manage page.
					myCollider.enabled = true;
					break;
					
			case ClubUIManager.MANAGE_CLUBS_STATE.MANAGE_CLUBS:
					
					myCollider.enabled = false;
					break;
					
		}
		
		rowDividerLower.width = rowBG.width;
		rowDividerUpper.width = rowBG.width;

		Vector3 pos = Vector3.zero;
		pos.y = -rowBG.height/2;
		rowDividerLower.transform.localPosition = pos;
		pos = Vector3.zero;
		pos.y = rowBG.height/2;
		rowDividerUpper.transform.localPosition = pos;
		
		SetUpColumnDividers();

		
	}
	
	/// <summary>
	/// Destroys the clones from an earlier layout but keeps the master, which is matched by name
	/// and reused as the template. It then clones up to header.numColumns-1 dividers; with 4
	/// columns that is the master plus 2 clones, each moved to header divider position i.
	/// </summary>
	void SetUpColumnDividers ()
	{
		for (int i  = 0; i < columnDividers.Count; i++)
		{
			if (columnDividers[i].name == columnDividerMaster.name)
			{
				continue;
			}
			
			Destroy(columnDividers[i].gameObject);
		}
		
		columnDividers.Clear();
		
		columnDividerMaster.height = rowBG.height;
		
		columnDividers.Add(columnDividerMaster);
		
		for (int i = columnDividers.Count; i < header.numColumns-1; i++)
		{
			GameObject nextCol = Instantiate(columnDividerMaster.gameObject) as GameObject;
			
            nextCol.name = "divider_" + i;
			nextCol.transform.parent = columnDividerMaster.transform.parent;
			nextCol.transform.localPosition = Vector3.zero;
			nextCol.transform.localScale = Vector3.one;
			nextCol.GetComponent<UISprite>().height = rowBG.height;
			columnDividers.Add(nextCol.GetComponent<UISprite>());
		}
		
		for (int i = 0; i < columnDividers.Count; i++)
		{
			columnDividers[i].transform.localPosition = new Vector3(header.GetColumnDividerPosition(i).x,0,0);
		}
		
	}
	
	/// <summary>
	/// Sets the substate only. On the bag and graph pages, FixedUpdate applies the matching colours
	/// on its next step.
	/// </summary>
	public void SetStateSelected(bool selected)
	{
		if (selected)
		{
			myBagState = ROW_MYBAG_SUBSTATE.FILLED_SELECTED;
		}
		else
		{
			myBagState = ROW_MYBAG_SUBSTATE.FILLED_UNSELECTED;
		}
	}
	
	/// <summary>
	/// A press-down shows the opposite colours at once without changing myBagState; OnClick commits
	/// the change. userHoldingButton keeps FixedUpdate from repainting over this preview while the
	/// press lasts.
	/// </summary>
	void OnPress (bool isDown)
	{
     
		if (myBagState != ROW_MYBAG_SUBSTATE.EMPTY)
		{	
			if(isDown)
			{
			
				userHoldingButton = true;
				
				switch (myBagState)
				{
					case ROW_MYBAG_SUBSTATE.FILLED_SELECTED:
						DoStateUnselected();
						break;
						
					case ROW_MYBAG_SUBSTATE.FILLED_UNSELECTED:
						DoStateSelected();
						break;
				}
			}
			else
			{
				userHoldingButton = false;
			}
		}
	}
	
	/// <summary>
	/// An empty row asks for the add-club panel; a filled row flips between selected and unselected
	/// and repaints at once.
	/// </summary>
	void OnClick()
	{
		
		switch (myBagState)
		{
			case ROW_MYBAG_SUBSTATE.EMPTY:
				ClubUIManager.instance.RequestAddClubPanel();
				break;
			case ROW_MYBAG_SUBSTATE.HIDDEN:
				break;
			case ROW_MYBAG_SUBSTATE.FILLED_SELECTED:
				myBagState = ROW_MYBAG_SUBSTATE.FILLED_UNSELECTED;
				DoStateUnselected();
				break;
			case ROW_MYBAG_SUBSTATE.FILLED_UNSELECTED:
				myBagState = ROW_MYBAG_SUBSTATE.FILLED_SELECTED;
				DoStateSelected();
				break;
		}
	}
	
	void DoStateUnselected()
	{
		clubRowFilled.SetBGColor(rowFilledUnselectedColor);
		clubRowFilled.SetTextColor(rowFilledTextUnselectedColor);
	}
	
	void DoStateSelected ()
	{
		clubRowFilled.SetBGColor(rowFilledSelectedColor);
		clubRowFilled.SetTextColor(rowFilledTextSelectedColor);
	}
	
	void DoStateEquipped()
	{
		clubRowFilled.SetBGColor(rowBGColorManageClubEquipped);
		clubRowFilled.SetTextColor(rowFilledTextUnselectedColor);
	}
	
	void DoStateUnEquipped ()
	{
		clubRowFilled.SetBGColor(rowBGColorManageClubUnEquipped);
		clubRowFilled.SetTextColor(rowFilledTextSelectedColor);
	}
	
	void DoStateUnEquipping()
	{
		clubRowFilled.SetBGColor(rowBGColorManageClubUnEuipping);
		clubRowFilled.SetTextColor(rowFilledTextUnselectedColor);
	}

	void FixedUpdate()
	{
		if (!userHoldingButton)
		{
			switch (ClubUIManager.instance.whichPageState)
			{
				case ClubUIManager.MANAGE_CLUBS_STATE.MANAGE_CLUBS:
				switch (manageState)
				{
				case ROW_MANAGED_SUBSTATE.EQUIPPED:
					// Once the row's add/remove control is active, an equipped row moves to
					// UNEQUIPPING. Its colours change on the next step, and only EquipClub,
					// UnEquipClub or SetUpRowData leave that state.
					if (clubRowFilled.isAddRemoveActive)
					{
							manageState = ROW_MANAGED_SUBSTATE.UNEQUIPPING;
					}
					else
					{
						DoStateEquipped();
					}
					break;
					
				case ROW_MANAGED_SUBSTATE.UNEQUIPPED:
					
					DoStateUnEquipped();
					break;
					
				case ROW_MANAGED_SUBSTATE.UNEQUIPPING:
					DoStateUnEquipping();
					break;
				}
			
				break;
			case ClubUIManager.MANAGE_CLUBS_STATE.MY_BAG:
			case ClubUIManager.MANAGE_CLUBS_STATE.CLUB_GRAPHS:
			switch (myBagState)
			{
    			case ROW_MYBAG_SUBSTATE.EMPTY:
    
    				// Hides the filled content of a row emptied while it was still shown.
    				if (clubRowFilled.gameObject.activeInHierarchy)
    				{
    					clubRowFilled.gameObject.SetActive(false);
    				}
    				break;

    			case ROW_MYBAG_SUBSTATE.FILLED_SELECTED:
    				DoStateSelected();
    				break;

    			case ROW_MYBAG_SUBSTATE.FILLED_UNSELECTED:
    				DoStateUnselected();
    				break;
    			}

    			break;
			}
		}
	}

	/// <summary>
	/// Updates the bag through ClubManager first, then sets and paints the equipped state, then
	/// resets the row's own controls.
	/// </summary>
	public void EquipClub ()
	{
		ClubManager.instance.AddToBag(ourClub);
		manageState = ROW_MANAGED_SUBSTATE.EQUIPPED;
		DoStateEquipped();
		
		clubRowFilled.ResetClubRow();
	}
	
	public void UnEquipClub ()
	{
		ClubManager.instance.RemoveFromBag(ourClub);
		manageState = ROW_MANAGED_SUBSTATE.UNEQUIPPED;
		DoStateUnEquipped();
		
		clubRowFilled.ResetClubRow();
	}
	
	public void ActivateClubTypeIconSlide ()
	{
		clubRowFilled.ActivateClubTypeIconSlide();
	}
	
	public void InitializeEditPanelData ()
	{
		editPanel.Init(ourClub,this);
	}
	
	/// <summary>
	/// The edit panel is initialised with this row's club before it slides in. AddMissingComponent
	/// adds the slide behaviour if the panel lacks it.
	/// </summary>
	public void RequestEditClubPanel ()
	{
		editPanel.Init(ourClub,this);
		MenuManager.SlideIn(NGUITools.AddMissingComponent<SlideInAndOut>(editPanel.gameObject));
	}
	
	
}
