/*
 * Keeps one instance that switches the stats display between weeks and months and eases a button
 * marker toward the anchor for the current view. Toggling flips the view, tells StatsManager, and
 * retargets the marker; re-enabling re-applies the view on the next frame.
 */
using UnityEngine;

public class ToggleStatsView : MonoBehaviour
{
	StatsView defaultView;
	StatsView currentView;
	Vector3 buttonDest;
	
	public Transform weeksPosition;
	public Transform monthsPosition;
	public Transform buttonPosition;
	
	static ToggleStatsView instance;
	
	public static ToggleStatsView Instance
	{
		get {return instance;}
	}
	
	public StatsView CurrentView { get{ return currentView; } }
	
	void Awake()
	{
		// A second copy destroys its own GameObject, so Instance keeps pointing at the first one.
		if (instance != null)
		{
			Destroy(gameObject);
			return;
		}
		
		instance = this;
	}

	// Use this for initialization
	void Start ()
	{
		currentView = StatsView.Weeks;
		ResetButtonPosition(currentView);
	}
	
	/// <summary>
	/// Set on enable so the next Update re-sends the current view to StatsManager.
	/// </summary>
	bool forceView = false;

	void OnEnable()
	{
		forceView = true;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The target is refreshed every frame, so the marker follows the anchors if they move.
		ResetButtonPosition(currentView);

		if (buttonDest != buttonPosition.position)
		{
			// A factor of deltaTime*10 covers about a sixth of the remaining gap per frame at 60
			// fps, so the marker approaches buttonDest smoothly.
			buttonPosition.position = Vector3.Lerp(buttonPosition.position, buttonDest, Time.deltaTime * 10.0f);
		}
		
		if (forceView)
		{
			forceView = false;
			DoCurrentView();
		}

	}
	
	void DoCurrentView()
	{
		if (currentView == StatsView.Months )
		{
			StatsManager.Instance().ChangeToMonths();
		}
		else
		{
			StatsManager.Instance().ChangeToWeeks();
		}
	}

	public void ToggleStats()
	{
		if (currentView == StatsView.Weeks)
		{
			currentView = StatsView.Months;
		}
		else
		{
			currentView = StatsView.Weeks;
		}
		
		DoCurrentView();
		ResetButtonPosition(currentView);
	}
	
	void ResetButtonPosition(StatsView sv)
	{
		if (sv == StatsView.Weeks)
		{
			buttonDest = weeksPosition.position;
		}
		else
		{
			buttonDest = monthsPosition.position;
		}
	}
}
