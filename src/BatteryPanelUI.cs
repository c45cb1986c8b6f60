/*
 * Holds inspector-assigned references to a battery panel's sprites, labels, charge bar and plug
 * icon; its only behavior logs a message on Start.
 */
using System;
using UnityEngine;
using DalviRel;

[Serializable]
public class BatteryPanelUI : MonoBehaviour
{
	public GameObject Root;

    public UISprite ForegroundRed;
    public UISprite ForegroundGreen;

    public UISprite BackgroundRed;
    public UISprite BackgroundGreen;

    public UILabel Percentage;
    public UILabel DeviceLabel; 

    public UIProgressBar ChargeLevel;

    public UISprite ChargePlugin;    

    void Start()
    {
        Debug.Log("Show Debug Panel UI");
    }
}
