using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The club screen's pages. Each page shows one row per club under the header: all clubs when
/// managing them, the bag's clubs on the graph page, and on the bag page the bag's clubs followed
/// by empty rows up to the bag size. Rows are copies of the hidden rowTemplate, rebuilt on every
/// refresh.
/// </summary>
public class ClubUIManager : MonoBehaviour
{
	public enum MANAGE_CLUBS_STATE
	{
		MANAGE_CLUBS,
		MY_BAG,
		CLUB_GRAPHS
	}

	static ClubUIManager _instance;
	public static ClubUIManager instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GameObject("ClubUIManager").AddComponent<ClubUIManager>();
			}
			return _instance;
		}
	}

	public ClubHeaderBar headerBar;
	public ClubAddPanel addPanel;
	public ClubRow_Manager rowTemplate;

	MANAGE_CLUBS_STATE pageState = MANAGE_CLUBS_STATE.MANAGE_CLUBS;
	public MANAGE_CLUBS_STATE whichPageState { get { return pageState; } }

	List<ClubRow_Manager> rows = new List<ClubRow_Manager>();

	void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
		}
		else if (_instance != this)
		{
			// Only one manager: a second one (e.g. under a panel's back reference) goes, as UIData does.
			gameObject.SetActive(false);
			Destroy(gameObject);
			return;
		}
		if (rowTemplate != null)
		{
			rowTemplate.gameObject.SetActive(false);
		}
	}

	void Start()
	{
		if (_instance == this)
		{
			RefreshClubRows();
		}
	}

	public void SwapToManageClubsScreen()
	{
		pageState = MANAGE_CLUBS_STATE.MANAGE_CLUBS;
		RefreshClubRows();
	}

	public void SwapToMyBagScreen()
	{
		pageState = MANAGE_CLUBS_STATE.MY_BAG;
		RefreshClubRows();
	}

	public void SwapToClubGraphsScreen()
	{
		pageState = MANAGE_CLUBS_STATE.CLUB_GRAPHS;
		RefreshClubRows();
	}

	public void RefreshClubRows()
	{
		if (rowTemplate == null)
		{
			return;
		}
		rowTemplate.gameObject.SetActive(false);

		foreach (ClubRow_Manager old in rows)
		{
			old.gameObject.SetActive(false);
			Destroy(old.gameObject);
		}
		rows.Clear();

		ClubManager clubManager = ClubManager.instance;
		IList<Club> clubs = pageState == MANAGE_CLUBS_STATE.MANAGE_CLUBS ? clubManager.GetAllClubs() : clubManager.GetEquippedClubs();
		int count = clubs.Count;
		if (pageState == MANAGE_CLUBS_STATE.MY_BAG)
		{
			count = Mathf.Max(count, clubManager.maxInBag);
		}

		Vector3 top = rowTemplate.transform.localPosition;
		for (int i = 0; i < count; i++)
		{
			GameObject go = Instantiate(rowTemplate.gameObject) as GameObject;
			go.name = "Row_" + i;
			go.transform.parent = rowTemplate.transform.parent;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = new Vector3(top.x, top.y - i * rowTemplate.rowHeight, top.z);
			go.SetActive(true);

			ClubRow_Manager row = go.GetComponent<ClubRow_Manager>();
			rows.Add(row);
			if (i < clubs.Count)
			{
				row.SetUpRowData(clubs[i]);
			}
			else
			{
				row.SetStateEmpty();
			}
		}
	}

	public void RequestAddClubPanel()
	{
		addPanel.Init();
		MenuManager.SlideIn(NGUITools.AddMissingComponent<SlideInAndOut>(addPanel.gameObject));
	}
}
