/*
 * Shows regButton once ApplicationDataManager reports a logged-in user.
 */
using UnityEngine;

public class RegistrationButton : MonoBehaviour 
{
	public GameObject regButton;
	
	void Start()
	{
		
		if(ApplicationDataManager.instance.isUserLoggedIn)
		{ 
			regButton.SetActive(true);
		}
		else  
		   regButton.SetActive(false);
	}
		
	
	void Update () 
	{
		// Only ever re-enables the button; Update never hides it.
		if(ApplicationDataManager.instance.isUserLoggedIn && !regButton.activeInHierarchy)
		{	
			regButton.SetActive(true);
		}
	}
	
}
