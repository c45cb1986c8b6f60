/*
 * Lists one round panel's child objects so they can be looked up by name.
 */
using UnityEngine;

public class UI_GameRoundPanelObjects : MonoBehaviour {

	public GameObject[] panelObjects;
	
}
