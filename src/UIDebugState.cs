/*
 * Shows or hides a set of debug objects after the widget has been held pressed for TriggerTimer
 * seconds; releasing earlier cancels the hold.
 */
using UnityEngine;

public class UIDebugState : MonoBehaviour
{
	public GameObject[] DebugElements;
	public float 		TriggerTimer = 5.0f;

	private float		timer;
	private bool		StartTrigger;
	private bool		MakeVisible;

	private void	Update()
	{
		if(StartTrigger)
		{
			timer += Time.deltaTime;
			if(timer >= TriggerTimer)
			{
				StartTrigger = false;
				timer = 0;
				// The value is flipped rather than set, so successive completed holds alternate
				// between shown and hidden, and one very long hold toggles only once.
				MakeVisible = !MakeVisible;
				for(int i = 0; i < DebugElements.Length; ++i)
					DebugElements[i].SetActive(MakeVisible);
			}
		}
	}

	public void OnPress()
	{
		StartTrigger	= true;
		timer			= 0;
		Debug.Log("Press");
	}
		
	public void OnRelease()
	{
		StartTrigger	= false;
		timer			= 0;
		Debug.Log("Release");
	}
}
