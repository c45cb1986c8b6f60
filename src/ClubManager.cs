using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// A plain singleton, not a MonoBehaviour. Clubs are identified by clubName everywhere, so names
/// are kept unique.
/// </summary>
public class ClubManager
{
	private static ClubManager _instance;
	List<Club> allClubs;
	List<Club> clubBag;
	/// <summary>
	/// Exposed through maxInBag. The methods here never check it against the bag count.
	/// </summary>
	int _maxInBag = 14;



	//Create our singleton.
	private ClubManager()
	{
		//Set our info for our allClubs and usedClubs.
		allClubs = new List<Club>();
		clubBag = new List<Club>();
		
		if (ApplicationDataManager.instance.UseAPIForTest == false) {
			SpawnDefaultClubs(); 
		}//END if API
	}//END ClubManager


	//Functions
	public static ClubManager instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new ClubManager();
			}
			return _instance;
		}
	}//END instance

	
	public int clubsInBag { get { return this.clubBag.Count; } }
	public int maxInBag { get { return this._maxInBag; } }
	
	private void PopulateDefaultClubs()
	{
		AddClubToCollection( new Club("DRIVER", "Driver", "1")); 
		AddClubToCollection( new Club("3 WOOD", "Wood", "03"));
		AddClubToCollection( new Club("5 WOOD", "Wood", "05"));

		AddClubToCollection(new Club("HYBRID", "Hybrid", string.Empty));

		AddClubToCollection( new Club("4 IRON", "Iron", "04"));
		AddClubToCollection( new Club("5 IRON", "Iron", "05"));
		AddClubToCollection( new Club("6 IRON", "Iron", "06"));
		AddClubToCollection( new Club("7 IRON", "Iron", "07"));
		AddClubToCollection( new Club("8 IRON", "Iron", "08"));
		AddClubToCollection( new Club("9 IRON", "Iron", "09"));

		AddClubToCollection(new Club("PITCHING WEDGE", "Wedge", "PW")); 
		AddClubToCollection(new Club("SAND WEDGE", "Sand Wedge", "SW"));
		AddClubToCollection(new Club("LOB WEDGE", "Wedge", "LW"));
		AddClubToCollection (new Club("PUTTER", "Putter", "P"));

		// Bags the first 14 clubs, matching _maxInBag. It needs at least 14 clubs in allClubs or
		// the index throws.
		for(int i = 0, max = 14; i < max; i++){
			AddToBag(allClubs[i]);
		}//END for
		
	}//END PopulateDefaultClubs()



	//Function to remove a Club
	public void DeleteClub( Club club )
	{
		// Unbagging first clears the equipped flag and keeps the bag from holding a deleted club.
		if ( club.isEquipped ){
			RemoveFromBag (club);
		}//END if equipped

        // Names are unique, so at most one entry matches.
        for (int i = 0; i < allClubs.Count; ++i )
        {
            if (club.clubName == allClubs[i].clubName)
            {
                allClubs.RemoveAt(i);
            }
        }//END foreach

		club = null;

	}//END function


    //Method to edit club information
	public void EditClub( Club oldClub, Club newClub )
	{
		//Carry over the equipped state.
		newClub.SetClubEquipped( oldClub.isEquipped );

		for(int i = 0; i < allClubs.Count; i++)
		{
			if (oldClub.clubName == allClubs[i].clubName)
			{
				// Replaced in place, keeping list order even if the name changes.
				allClubs[i] = newClub;
				break;
			}//END if name
		}//END foreach

		// Only equipped clubs are in the bag, so others need no bag update.
		if ( oldClub.isEquipped )
		{
			for(int i = 0; i < clubBag.Count; i++)
			{
				if (oldClub.clubName == clubBag[i].clubName)
				{
					clubBag[i] = newClub;
					break;
				}//END if name
			}//END foreach	
		}//END if equipped

		oldClub = null;

	}//END EditClub


    //Function to make sure that the name doesnt already exist in our clubList
	public bool IsClubValid( string newClub)
	{
		// An exact, case-sensitive match. True means the name is free.
		foreach (Club c in allClubs)
		{
			if (c.clubName == newClub)
			{
				return false;
			}//END if
		}//END foreach
		return true;

	}//END IsClubValid

	
	//Function to fill our original state with default information
	void SpawnDefaultClubs()
	{
		
		if(ApplicationDataManager.instance.UseAPIForTest == false)
		{
			PopulateDefaultClubs(); 
		}//END if API
		else
		{
			if ( ApplicationDataManager.instance.UserClubs != null ){
			    ClubUIManager.instance.RefreshClubRows();
	        }//END if not null
		}//END else API
	}//END SpawnDefaultClubs


    //Method to return the equipped clubs as a readonly list
    public IList<Club> GetEquippedClubs()
    {
        // A read-only view of the live list: callers see later changes but cannot add or remove.
        return clubBag.AsReadOnly();
    }//END GetEquippedClubs()


    //Getters
    public IList<Club> GetAllClubs()
    {
        return allClubs.AsReadOnly();
    }//END GetAllClubs()


	//Function to return a particular club if it exists.
	public Club GetClub( string newClub)
	{		
		foreach (Club c in allClubs)
		{
			if (c.clubName == newClub)
			{
				return c;
			}//END if	
		}//END foreach
		
		return null;
	}//END GetClub



	public void RemoveFromBag( Club club )
	{
		RemoveFromBag(club.clubName);

	}//END RemoveFromBag()

	//Function to remove a club from our bag by name.
	public void RemoveFromBag( string newClub)
	{
		if(clubBag.Count == 0){ return; }
		
		bool keepGoing = true;
		
		// Each removal restarts the scan, so every bag entry with that name goes. A full pass
		// without a match stops the loop.
		while(keepGoing)
		{
			if(clubBag.Count == 0)
			{
				keepGoing = false;
			}//END if 
			else
			{
				for(int i = 0; i < clubBag.Count; i++)
				{
					if (clubBag[i].clubName == newClub)
					{
						//Set it to not equipped.
						clubBag[i].SetClubEquipped(false);

						clubBag.RemoveAt(i);

						break;
					}//END if
					else if(i+1 >= clubBag.Count)
					{
						keepGoing = false;
					}//END else if
				}//END else
			}//END for
		}//END while
		
		//Set our club to not equip.
		foreach ( Club c in allClubs ){
			if (c.clubName == newClub){
				c.SetClubEquipped(false);
			}//END if
		}//END foreach

	}//END RemoveFromUsed

	
	public void AddToBag( Club club )
	{
		AddToBag( club.clubName );

	}//END AddToBag()

	//Function to add clubs to
	public void AddToBag( string newClub )
	{	
		// Adds every matching club without checking the bag, so adding twice bags it twice. An
		// unknown name adds nothing.
		foreach (Club c in allClubs)
		{
			if (c.clubName == newClub){
				c.SetClubEquipped(true);
				clubBag.Add(c);
			}
		}

	}//END AddToEquipped
	
	//Function to add club to our allClubs list.  It will return true if it's successfully added and false if it isn't.
	//This will happen if it is already placed.
	public bool AddClubToCollection(Club club)
	{
		//Check if we already have that club stored
		foreach (Club c in allClubs)
		{
			// Duplicate names are rejected and return false.
			if ( c.clubName == club.clubName){
				return false;
			}//END if
		}//END foreach

		allClubs.Add(club);

		return true;
	}//END AddClubToCollection

}//END class ClubManager
