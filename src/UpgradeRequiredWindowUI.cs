/*
 * Inspector-assigned references for a window: root, background, header and warning labels, origin.
 */
using System;
using UnityEngine;

[System.Serializable]
public class UpgradeRequiredWindowUI : MonoBehaviour
{
	public GameObject		Root;
	public UITexture		Background;
	public UILabel			Header;
	public UILabel			WarningText;
	public Transform		Origin;
}
