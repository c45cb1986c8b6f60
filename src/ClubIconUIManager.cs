using UnityEngine;

public class ClubIconUIManager : MonoBehaviour
{

	private Club ourClub;
	
	public UISprite clubIconIron;
	public UISprite clubIconWood;
	
	public UIWidget activateAddRemoveWidget;
	public UIWidget addClubToBagButton;
	public UIWidget removeClubFromBagButton;
	
	public UILabel clubTypeAndName;

	private float leftJustification = 0;
	private float iconInitialOffset;
	private float labelOffsetFromLeft;
	
	private bool addRemoveIsActive;
	public bool isAddRemoveActive {	get { return addRemoveIsActive; } }
	
	private Vector2 columnSize;

	
	// Use this for initialization
	void Start ()
	{


	}//END Start ()



	void FixedUpdate ()
	{

	}


	//Function to initialize 
	void Initialization( Club club, float columnWidth, float columnHeight )
	{
		ourClub = club;
		this.columnSize = new Vector2( columnWidth, columnHeight);
		
		// The type comes as mixed-case text such as "Driver" or "Wood", matching the checks in
		// UpdateClubNumberAndType.
		UpdateClubNumberAndType(ourClub.number, ourClub.type.asString);

		addClubToBagButton.gameObject.SetActive(false);
		removeClubFromBagButton.gameObject.SetActive(false);
		
		activateAddRemoveWidget.gameObject.SetActive(false);
		
		BoxCollider addCol = addClubToBagButton.GetComponent<BoxCollider>();
		// The buttons get square colliders whose sides equal the row height.
		addCol.size = new Vector3( columnSize.y, columnSize.y, 0.1f);
		
		BoxCollider removeCol = removeClubFromBagButton.GetComponent<BoxCollider>();
		removeCol.size = new Vector3( columnSize.y, columnSize.y, 0.1f);

		addRemoveIsActive = false;

	}//END Initialization()




	public void SetUp( float widthOfColumn, float heightOfColumn, float offsetFromLeft, Club club )
	{
		Initialization(club, widthOfColumn, heightOfColumn);
		this.leftJustification = offsetFromLeft;
		
		//Figure out the initial offset of our icons
		iconInitialOffset = ((0 - (columnSize.x /2 ))+ leftJustification);
		// The label starts after the wood icon's width for both icon kinds.
		labelOffsetFromLeft = iconInitialOffset + clubIconWood.width;

		//Set up the positions and size accordingly.
		//Icons First
		clubIconIron.transform.localPosition = new Vector3( iconInitialOffset, clubIconIron.transform.localPosition.y, clubIconIron.transform.localPosition.z );
		clubIconWood.transform.localPosition = new Vector3( iconInitialOffset, clubIconWood.transform.localPosition.y, clubIconWood.transform.localPosition.z );
		
		addClubToBagButton.transform.localPosition = new Vector3( iconInitialOffset, addClubToBagButton.transform.localPosition.y, addClubToBagButton.transform.localPosition.z );
		removeClubFromBagButton.transform.localPosition = new Vector3( iconInitialOffset, removeClubFromBagButton.transform.localPosition.y, removeClubFromBagButton.transform.localPosition.z );

		//Then Label
		clubTypeAndName.transform.localPosition = new Vector3( labelOffsetFromLeft, clubTypeAndName.transform.localPosition.y, clubTypeAndName.transform.localPosition.z );
	
		//Set the size of our widget that moves clubs
		activateAddRemoveWidget.width = (int)columnSize.x;
		activateAddRemoveWidget.height = (int)columnSize.y;
		
		// Only on the manage-clubs page: equipped clubs get a tap widget that reveals the remove
		// button, and unequipped ones show the add button at once.
		if (ClubUIManager.instance.whichPageState == ClubUIManager.MANAGE_CLUBS_STATE.MANAGE_CLUBS ){
			 
			if ( club.isEquipped ){
				//Enable our widget so we can remove equipped clubs
				activateAddRemoveWidget.gameObject.SetActive(true);
			}//END is equipped
			else{
				ActivateAddRemove();
			}//END else
		}//END if ManageClubs


	}//END SetUp()



	//Function to update the labels and icons
	public void UpdateClubNumberAndType( string clubNumber, string clubType )
	{
		// The iron icon is the default, and only Driver and Wood use the wood icon.
		clubIconWood.gameObject.SetActive(false);
		clubIconIron.gameObject.SetActive(true);
		
		if (clubType == "Driver" || clubType == "Wood"){
			clubIconWood.gameObject.SetActive(true);
			clubIconIron.gameObject.SetActive(false);
		}//END if driver
		
		//The driver doesnt show a number
		if (clubType == "Driver"){
			// The label then reads with a leading space, " Driver".
			clubNumber = string.Empty;
		}//END if Driver
		
		clubTypeAndName.text =  clubNumber + " " + clubType;
		// Width is estimated as one row height per character, so "7 Iron" at height 30 gives 180.
		clubTypeAndName.width = clubTypeAndName.text.Length * clubTypeAndName.height;

	}//END UpdateClubNumberAndType


	//Function to set the color of our label text
	public void SetTextColor( Color32 color)
	{
		clubTypeAndName.color = color;
	}
	
	
	//Function to activate the add or remove club icon
	public void ActivateAddRemove()
	{
		activateAddRemoveWidget.gameObject.SetActive(false);
		// Offsets are applied from the initial positions, not added to the current ones, so
		// repeated calls don't drift.
		OffsetIconsTo(addClubToBagButton.width * 2);//need a * 2 here to offset for the button widget itself.
		
		if ( ourClub.isEquipped ){
			addClubToBagButton.gameObject.SetActive(false);
			removeClubFromBagButton.gameObject.SetActive(true);
		}//END if equipped
		else{
			addClubToBagButton.gameObject.SetActive(true);
			removeClubFromBagButton.gameObject.SetActive(false);
		}//END else

		addRemoveIsActive = true;
	}//END ActivateAddRemove


	//Function to offset our icon and label positions
	void OffsetIconsTo( float newOffset )
	{
		clubIconIron.transform.localPosition = new Vector3( iconInitialOffset + newOffset, clubIconIron.transform.localPosition.y, clubIconIron.transform.localPosition.z );
		clubIconWood.transform.localPosition = new Vector3( iconInitialOffset + newOffset, clubIconWood.transform.localPosition.y, clubIconWood.transform.localPosition.z );
		
		clubTypeAndName.transform.localPosition = new Vector3( labelOffsetFromLeft + newOffset, clubTypeAndName.transform.localPosition.y, clubTypeAndName.transform.localPosition.z );
	}//END OffsetIconsTo()


	//Function to Deactivate our addRemove widget
	public void Reset()
	{
		// Needs SetUp to have run first, since it reuses the stored size, offset and club.
		SetUp (columnSize.x, columnSize.y, leftJustification, ourClub); 
	}//END Reset()

}//END ClubIconUIManager
