using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The club picked for recording shots. Every club picked this session counts as used and keeps
/// the tracer colour index of its first use (0, 1, 2... in that order).
/// </summary>
public class ClubPopUpManager : MonoBehaviour
{
	static ClubPopUpManager _instance;
	public static ClubPopUpManager instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("ClubPopUpManager");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<ClubPopUpManager>();
			}
			return _instance;
		}
	}

	List<string> usedClubs = new List<string>();

	public void SetClub(string name, Club.CLUB_TYPE type)
	{
		if (!usedClubs.Contains(name))
		{
			usedClubs.Add(name);
		}
	}

	public bool WasClubUsed(string clubName)
	{
		return usedClubs.Contains(clubName);
	}

	//A club not used yet gets the next free index.
	public int GetClubTracerColorIndex(string clubName)
	{
		int index = usedClubs.IndexOf(clubName);
		return index < 0 ? usedClubs.Count : index;
	}
}
