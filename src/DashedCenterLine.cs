using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Places the center line's origin at ground height and resets the dash template so its near end
/// starts at that origin.
/// </summary>
public class DashedCenterLine : MonoBehaviour
{
	public GameObject initialAnchorPositionObj;
	public GameObject dashedObjOrig;
	public int repeats;

	private List<GameObject> repeatList;


	// Use this for initialization
	void Start () 
	{
		if(initialAnchorPositionObj != null)
		{
			// Hard copy the starting location of the anchor object.
			gameObject.transform.position = initialAnchorPositionObj.transform.position;
		}
		
		// Force the x,z plane to a y level of 0.1f so that it sits flush on the ground.
		gameObject.transform.position = new Vector3(gameObject.transform.position.x, 0.1f, gameObject.transform.position.z);
		
		// Force the original dash's location to start in the middle of the object, even if the model
		// has a weird pivot offset. This might need to be changed per dash style if artists aren't consistent.
		dashedObjOrig.transform.localPosition = Vector3.zero;
		// The offset is half the dash's y scale, applied on local z: a y scale of 2 gives a local
		// z of 1.
		float verticalOffset = dashedObjOrig.transform.localScale.y / 2;
		dashedObjOrig.transform.localPosition = new Vector3(0, 0, verticalOffset);
		
		repeatList = new List<GameObject>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
