/*
 * Inspector-assigned references for a window: root, background click listener, header and warning
 * labels, origin.
 */
using System;
using UnityEngine;

[System.Serializable]
public class EvaluationPeriodWindowUI : MonoBehaviour
{
	public GameObject		Root;
	public UIEventListener	BackgroundButton;
	public UILabel			Header;
	public UILabel			WarningText;
	public Transform		Origin;
}
