/*
 * Inspector-assigned references for an information window: root, logo, background, header and body
 * labels, origin, and an action button with its caption.
 */
using System;
using UnityEngine;

[System.Serializable]
public class MainInformationWindowUI : MonoBehaviour
{
	public GameObject		Root;
	public UISprite			Logo;
	public UITexture		Background;
	public UILabel			Header;
	public UILabel			Text;
	public Transform		Origin;
	public UIButton 		ActionButton;
	public UILabel 			ButtonText;
}
