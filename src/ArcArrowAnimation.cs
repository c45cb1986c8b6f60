/*
 * Moves an object around a circle centred on pivotPoint, placing it at a given angle in degrees
 * and rotating it to match that angle. Start sets the resting pose, then either positioning method
 * places it, taking the radius from the pivot-to-start distance.
 */
using UnityEngine;

public class ArcArrowAnimation : MonoBehaviour {

	public Vector3 pivotPoint;
	public Vector3 startPosition;
	public float startingRotation;

	float pointRightRotation = 270;

	// Use this for initialization
	void Start () {
		transform.localPosition = startPosition;
		transform.localEulerAngles = new Vector3 (0, 0, startingRotation);
	}
	
	public void PositionArcArrow(float value, int maxAngle)
	{
		float theta = value;
		float x = 0f, y = 0f;
		float radius = 0f;
		
		// The radius is the 3D distance, so a z offset lengthens it even though the result is
		// placed at z 0.
		radius = Vector3.Distance (pivotPoint, startPosition);

		x = pivotPoint.x + radius * Mathf.Cos (Mathf.Deg2Rad * theta);
		y = pivotPoint.y + radius * Mathf.Sin (Mathf.Deg2Rad * theta);
		transform.localPosition = new Vector3 (x, y, 0);
		// For example, theta 0 puts it at pivot.x plus radius, rotated 270; theta 90 puts it
		// straight above the pivot, rotated 360.
		transform.localEulerAngles = new Vector3 (0, 0, pointRightRotation + theta);
	}

	public void PoisitionSideArcArrow(float value, int maxAngle)
	{
		float theta;
		if (value > 0) {
			// An input of 0 maps to 90 degrees, straight above the pivot; -30 gives 60, right of
			// the top.
			theta = 90 + value;
		} else {
			theta = 90 + value;
		}
		float x = 0f, y = 0f;
		float radius = 0f;
		
		radius = Vector3.Distance (pivotPoint, startPosition);

		Debug.Log ("Value: " + value + " Theta: " + theta);

		x = pivotPoint.x + radius * Mathf.Cos (Mathf.Deg2Rad * theta);
		y = pivotPoint.y + radius * Mathf.Sin (Mathf.Deg2Rad * theta);
		transform.localPosition = new Vector3 (x, y, 0);
		transform.localEulerAngles = new Vector3 (0, 0, pointRightRotation + theta);
	}
}
