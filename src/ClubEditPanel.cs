using UnityEngine;


public class ClubEditPanel : MonoBehaviour {
	
	//Constants
	const string driverString = "DRIVER";
	const string hybridString = "HYBRID";
	const string woodString = "WOOD";
	const string ironString = "IRON";
	const string wedgeString = "WEDGE";
	const string swString = "SAND WEDGE";	

	//Local Variables
	string clubType;
	public string oldClubName;
	string clubName;

	//Editor Items
	public UIPopupList typeList;
	public UIPopupList numberList;
	public Collider numberListCollider;
	public UIInput nameInput;
	
	//Events
	EventDelegate typeED = new EventDelegate();
	
	//Private Variables
	Club ourClub;
	ClubRow_Manager theRow ;
	
	//Functions
	void Start()
	{
		// Bound by method name, so renaming SetClubNumbersItems breaks it silently. It rebuilds
		// the number choices whenever the type changes.
		typeED.Set(this, "SetClubNumbersItems");
		typeList.onChange.Add(typeED);
	}
	
	
	//Function to set up the Edit Panel
	public void Init( Club club, ClubRow_Manager rowManager )
	{
		theRow = rowManager;
		
		ourClub = club;
		
		typeList.value = ConvertValueToString(ourClub.type.asType);
		
		// Called directly too, because the number list must match the type before the number is
		// set.
		SetClubNumbersItems();	
	
		// Must come after SetClubNumbersItems, which resets the value to the first item.
		numberList.value = ourClub.number;
	
		nameInput.value = ourClub.clubName;
		clubType = typeList.value;
	}


	#region Type Conversion
	//Function to set up strings
	string ConvertValueToString ( Club.CLUB_TYPE type )
	{
		// Any type without a case below returns an empty string.
		string toReturn = string.Empty;

		switch (type)
		{
		case Club.CLUB_TYPE.DRIVER:
			toReturn = driverString;
			break;
		case Club.CLUB_TYPE.HYBRID:
			toReturn = hybridString;
			break;
		case Club.CLUB_TYPE.IRON:
			toReturn = ironString;
			break;
		case Club.CLUB_TYPE.WOOD:
			toReturn = woodString;
			break;
		case Club.CLUB_TYPE.WEDGE:
			toReturn = wedgeString;
			break;
		case Club.CLUB_TYPE.SAND_WEDGE:
			toReturn = swString;
			break;
		}//END switch

		return toReturn;

	}//END ConvertValueToString ()

	
	/// <summary>
	/// Maps the upper-case popup labels to the mixed-case type names the Club constructor takes. An
	/// unknown label gives an empty string.
	/// </summary>
	string ConverStringToValue ( string type)
	{
		string toReturn = string.Empty;
		
		switch (type)
		{
		case driverString:
			toReturn = "Driver";
			break;
		
		case woodString:
			toReturn = "Wood";
			break;
		
		case ironString:
			toReturn = "Iron";
			break;
		
		case hybridString:
			toReturn = "Hybrid";
			break;
		
		case wedgeString:
			toReturn = "Wedge";
			break;
		
		case swString:
			toReturn = "Sand Wedge";
			break;
		}//END switch
	
		//Return our string value.
		return toReturn;
	
	}//END ConvertStringToValue

	#endregion


	//Function to submit the name and type of club to replace our current club
	public void Submit()
	{
		// A new Club replaces the old one. EditClub finds the old entry by its name and carries
		// over the equipped state.
		Club test = new Club(nameInput.value, ConverStringToValue(typeList.value), numberList.value);

		ClubManager.instance.EditClub(ourClub, test);

		//Set our values again.
		theRow.SetUpRowData(test);
	}//END Submit


	public void DeleteClub()
	{
		ClubManager.instance.DeleteClub(ourClub);

		ClubUIManager.instance.SwapToManageClubsScreen();
	}


	//Functions to set the items in the lists

	//Function to set the numbers list items to what they should be
	void SetClubNumbersItems()
	{
		clubType = typeList.value;
		
		// Labels without a case leave the number list as it was.
		switch (clubType)
		{
		case driverString:
			SetToDriver();
			break;
		
		case hybridString:
			SetToHybrid();
			break;
		
		case woodString:
			SetToWood();
			break;
		
		case ironString:
			SetToIron();
			break;
		
		case wedgeString:
			SetToNA();
			break;
		
		case swString:
			SetToNA();
			break;
		}
	}//END SetClubNumbersItems()



	void SetTypeNumber()
	{
	}//END SetTypeNumber()
	
	
	/// <summary>
	/// Wedges carry no number, so the list holds one empty entry to keep a valid value.
	/// </summary>
	void SetToNA()
	{
		numberList.items.Clear();
		numberList.items.Add (string.Empty);
		numberList.value = numberList.items[0];
	}//END SetToNA()

    


	void SetToDriver()
	{
		// Each SetTo method replaces the items and selects the first one, discarding the previous
		// number.
		numberList.items.Clear();
		numberList.items.Add("1");
		
		numberList.value = numberList.items[0];
	}//END SetToDriver()


	void SetToWood()
	{
		numberList.items.Clear();
        numberList.items.Add("3");
        numberList.items.Add("5");

        numberList.value = numberList.items[0];
    }//END SetToWood()
	
	
	void SetToIron()
	{
		numberList.items.Clear();
        numberList.items.Add("3");
        numberList.items.Add("4");
       	numberList.items.Add("5");
        numberList.items.Add("6");
        numberList.items.Add("7");
        numberList.items.Add("8");
        numberList.items.Add("9");

        numberList.value = numberList.items[0];
    }//END SetToIron();
    
    
    void SetToHybrid()
    {
    	// Hybrids offer the same numbers as irons, 3 to 9.
    	SetToIron();
    }//END SetToHybrid()


}//END Class ClubEditPanel
