/*
 * Clears both login fields each time this object becomes enabled.
 */
using UnityEngine;

public class ResetLogin : MonoBehaviour {
	
	public UIInput Username;
	public UIInput Password;
	
	void OnEnable()
	{
		Username.value = string.Empty;
		Password.value = string.Empty;
	}
}
