/*
 * Collects a new club's type, number and name from two popup lists and a text input, then adds the
 * club to the shared collection and returns to the manage-clubs screen. Choosing a type calls
 * SetClubNumbersItems, which refills the number list with that type's numbers, each list starting
 * with an empty entry. The number list's collider acts as a flag: Submit requires a number only
 * while it is enabled, and types without numbers disable it.
 */
using UnityEngine;

public class ClubAddPanel : MonoBehaviour {
	private const string driverString = "DRIVER";
	private const string hybridString = "HYBRID";
	private const string woodString = "WOOD";
	private const string ironString = "IRON";
	private const string wedgeString = "WEDGE";
	private const string swString = "SAND WEDGE";

	public ClubUIManager clubUIManager;
	public string clubType;
	public string clubNumber;
	public string clubName;
	public UIPopupList typeList;
	public UIPopupList numberList;
	public Collider numberListCollider;
	public UIInput nameInput;

	private EventDelegate typeED = new EventDelegate();
	
	void Start () {
		// The callback is bound by method name, so renaming SetClubNumbersItems breaks this hook
		// without a compile error.
		typeED.Set(this, "SetClubNumbersItems");
		typeList.onChange.Add(typeED);
	}

	public void Init() {
		typeList.value = ironString;
		// Rebuilds the number list for Iron directly, so Init does not depend on the change
		// callback firing.
		SetClubNumbersItems();
		nameInput.value = string.Empty;
	}

	public void Submit() {
		clubName = nameInput.value;
		clubNumber = numberList.value;
		// Maps the upper-case list label to its stored form, so "IRON" becomes "Iron". An unknown
		// label gives an empty string and fails the check below.
		clubType = ConverStringToValue(typeList.value);

		// If the type is empty, or no number is chosen where the list offers numbers, the panel
		// stays open and nothing is saved.
		if ((clubNumber == string.Empty && numberList.collider.enabled) || clubType == string.Empty) {
			return;
		}

		if (clubName == string.Empty) {
			// A number of "7" with type "Iron" gives the name "7 Iron"; a wedge is named "Wedge".
			clubName = (clubNumber +" "+ clubType).Trim();
		}
		Club club = new Club(clubName, clubType, clubNumber);
		ClubManager.instance.AddClubToCollection(club);
		ClubUIManager.instance.SwapToManageClubsScreen();
	}

	/// <summary>
	/// Maps the enum to the upper-case list label, the reverse of ConverStringToValue. An unmatched
	/// value returns an empty string.
	/// </summary>
	private string ConvertValueToString(Club.CLUB_TYPE type) {
		string convertedValue = string.Empty;

		switch(type) {
			case Club.CLUB_TYPE.DRIVER: 
				convertedValue = driverString;
				break;
			case Club.CLUB_TYPE.HYBRID: 
				convertedValue = hybridString;
				break;
			case Club.CLUB_TYPE.IRON: 
				convertedValue = ironString;
				break;
			case Club.CLUB_TYPE.WOOD: 
				convertedValue = woodString;
				break;
			case Club.CLUB_TYPE.WEDGE: 
				convertedValue = wedgeString;
				break;
			case Club.CLUB_TYPE.SAND_WEDGE: 
				convertedValue = swString;
				break;
		}
		return convertedValue;
	}
	
	private string ConverStringToValue(string type) {
		string convertedValue = string.Empty;

		switch(type) {
			case driverString: 
				convertedValue = "Driver";
				break;
			case woodString: 
				convertedValue = "Wood";
				break;
			case ironString: 
				convertedValue = "Iron";
				break;
			case hybridString: 
				convertedValue = "Hybrid";
				break;
			case wedgeString: 
				convertedValue = "Wedge";
				break;
			case swString: 
				convertedValue = "Sand Wedge";
				break;
		}
		return convertedValue;
	}
	
	// call backs
	private void SetClubNumbersItems() {
		// Holds the raw label, such as "IRON", until Submit overwrites it with the converted form.
		clubType = typeList.value;

		switch(clubType) {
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
		// Wedges take no number, so both wedge types share the empty, disabled number list.
		case wedgeString:
			SetToNA();
			break;
		case swString:
			SetToNA();
			break;
		}
	}
	
	private void SetTypeNumber() {
		clubNumber = numberList.value;
	}
	
	private void SetToNA() {
		numberList.items.Clear();
		numberList.items.Add(string.Empty);
		
		clubNumber = numberList.items[0];			
		numberList.value = numberList.items[0];
		
		// Submit skips its number check while this collider is disabled.
		numberList.collider.enabled = false;
	}
	
	private void SetToDriver() {
		numberList.collider.enabled = true;
		
		numberList.items.Clear();
		
		// The leading empty entry is preselected, so Submit rejects the club until a number is
		// picked.
		numberList.items.Add(string.Empty);
		numberList.items.Add("1");
		
		clubNumber = numberList.items[0];			
		numberList.value = numberList.items[0];
	}
	
	private void SetToWood() {
		numberList.collider.enabled = true;
		
		numberList.items.Clear();
		
		numberList.items.Add(string.Empty);
		numberList.items.Add("3");
		numberList.items.Add("5");
		
		clubNumber = numberList.items[0];			
		numberList.value = numberList.items[0];
	}
	
	private void SetToIron() {
		numberList.collider.enabled = true;
		
		numberList.items.Clear();
		numberList.items.Add(string.Empty);
		numberList.items.Add("3");
		numberList.items.Add("4");
		numberList.items.Add("5");
		numberList.items.Add("6");
		numberList.items.Add("7");
		numberList.items.Add("8");
		numberList.items.Add("9");
		
		clubNumber = numberList.items[0];			
		numberList.value = numberList.items[0];
	}
	
	private void SetToHybrid() {
		// Hybrids offer the same numbers as irons, 3 through 9.
		SetToIron();
	}
}
