/*
 * Works out a player count from five toggles for two to six players, rechecking them each time the
 * count is read.
 */
using UnityEngine;
using System.Collections.Generic;

public class NumPlayerSelect : MonoBehaviour {
	public UIToggle players02;
	public UIToggle players03;
	public UIToggle players04;
	public UIToggle players05;
	public UIToggle players06;

	private List<UIToggle> toggles;

	private int _playersSelected;
	public int playersSelected
	{
		get {
			// Reading this before Start has built the list fails, since toggles is still null.
			QueryPlayersSelected ();
			return _playersSelected;
		}
	}

	void Start () {
		toggles = new List<UIToggle> ();
		toggles.Add (players02);
		toggles.Add (players03);
		toggles.Add (players04);
		toggles.Add (players05);
		toggles.Add (players06);

		foreach (UIToggle _toggle in toggles) {
			_toggle.startsActive = false;
		}
	}

	private void QueryPlayersSelected()
	{
		for (int i=0; i < toggles.Count; i++) {
			if(toggles[i].value) {
				// Index 0 gives 2 players and index 4 gives 6; if several are on, the last wins,
				// and if none are on, the previous count stays.
				_playersSelected = i + 2;
			}
		}
	}
}
