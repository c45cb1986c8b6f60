using UnityEngine;

public class UIStatusRotateForever : MonoBehaviour {
	
	public int RotationSpeedMultiplier = 200;
	// Update is called once per frame
	void Update () 
	{
		if(gameObject.activeSelf)
		{
			// Degrees per second about z; 200 is about 0.56 turns a second.
			transform.Rotate(0,0,RotationSpeedMultiplier * Time.deltaTime);
		}
	}
}
