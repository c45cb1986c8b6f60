/*
 * Holds references to a country popup list, scroll view, panel and item prefab; Start and Update
 * run no code.
 */
using UnityEngine;
using System.Collections.Generic;


public class UICountryComboFix : MonoBehaviour 
{
	public GameObject listGridRoot;
	
	public GameObject CountryListItemPrefab;
	
	public UIPanel ScrollViewPanel;
	public UIScrollView ScrollView;
	
	public UIPopupList PopupList;
	
	List<string> CountryList;
	
	
	void Start() 
	{
	}
	
	
	void Update() 
	{
	}
	
	
}
