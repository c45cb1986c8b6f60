/*
 * Activates the GameObject this component is on when TurnOn is called.
 */
using UnityEngine;

public class TurnOnObject : MonoBehaviour
{
	public void TurnOn()
	{
		transform.gameObject.SetActive(true);
	}
}
