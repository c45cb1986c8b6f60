/*
 * Shows caller-supplied debug text on three UILabels assigned in the inspector, reached through a
 * static instance.
 */
using UnityEngine;

/// <summary>
/// 
/// This script handles displaying debug information on
/// three debug labels.
/// 
/// </summary>

public class DebugConnectionScreenThree : MonoBehaviour
{
	public UILabel debug1label;
	public UILabel debug2label;
	public UILabel debug3label;
  
	private static DebugConnectionScreenThree instance = null;
	public static DebugConnectionScreenThree Instance ()
	{
		return instance;
	}
	
	void Awake () 
	{
		// The first object to wake claims the instance; later copies neither replace it nor get
		// destroyed, and Instance() returns null until one has woken.
		if (instance == null)
		{
	    	instance = this;
		}      
	}
	
	public void SetLabelOne (string inputText)
	{
		debug1label.text = inputText;
	}

	public void SetLabelTwo (string inputText)
	{
		debug2label.text = inputText;
	}

	public void SetLabelThree (string inputText)
	{
		debug3label.text = inputText;
	}
}
