/*
 * Drives a battery indicator each frame from the values SecurityWrapper.Instance reports. Update
 * hides the whole panel unless a usable reading is available. Otherwise it fills the charge bar,
 * switches between the green and red widget sets, picks text colours to suit another display, and
 * shows the plug icon while the battery is charging.
 */
using System;
using UnityEngine;
using DalviRel.Security.Win;
using Object = UnityEngine.Object;

[Serializable]
public class BatteryPanelData
{
    public BatteryPanelUI Ui;

    public BatteryPanelData()
    {
    }
    
    public void Update()
    {
        var batteryPercent = SecurityWrapper.Instance.BatteryPercent;

        // The panel appears only for readings strictly between 0 and 100 while connected; a
        // reading of 0 or 100, or a lost connection, hides it.
        if (batteryPercent <= 0 || batteryPercent >= 100 || !SecurityWrapper.Instance.IsConnected)
        {
            NGUITools.SetActive(Ui.Root, false);
            NGUITools.SetActive(Ui.gameObject, false);
            return;
        }

        Ui.ChargeLevel.value = batteryPercent/100;
        Ui.Percentage.text = Math.Max(0, Math.Min(batteryPercent, 100)).ToString("F0") + "%";

        // At 10 or below the bar uses the red widgets and hides the green ones, so a reading of 10
        // shows red and 11 shows green.
        if (batteryPercent <= 10)
        {
            Ui.ChargeLevel.backgroundWidget = Ui.BackgroundRed;
            Ui.ChargeLevel.foregroundWidget = Ui.ForegroundRed;
            SetGreenSpriteActive(false);
        }
        else
        {
            Ui.ChargeLevel.backgroundWidget = Ui.BackgroundGreen;
            Ui.ChargeLevel.foregroundWidget = Ui.ForegroundGreen;
            SetGreenSpriteActive(true);
        }

        // White text, paired with the dark-background plug sprite, is used whenever the sibling
        // numeric display is active; otherwise the text is black and the light-background sprite
        // is used.
        SetTextColor((NumericDisplays.instance != null && NumericDisplays.instance.siblingNumericDisplay.gameObject.activeSelf));
        Ui.ChargePlugin.gameObject.SetActive(SecurityWrapper.Instance.BatteryIsCharging);

        NGUITools.SetActive(Ui.Root, true);
        NGUITools.SetActive(Ui.gameObject, true);
    }

    private void SetGreenSpriteActive (bool flag)
    {
        Ui.BackgroundGreen.gameObject.SetActive(flag);
        Ui.ForegroundGreen.gameObject.SetActive(flag);
        Ui.BackgroundRed.gameObject.SetActive(!flag);
        Ui.ForegroundRed.gameObject.SetActive(!flag);
    }

    private void SetTextColor(bool white)
    {
        if (white)
        {
            Ui.Percentage.color = Color.white;
            Ui.DeviceLabel.color = Color.white;
            Ui.ChargePlugin.spriteName = "charge-dark-background";
        }
        else
        {
            Ui.Percentage.color = Color.black;
            Ui.DeviceLabel.color = Color.black;
            Ui.ChargePlugin.spriteName = "charge-light-background";
        }
    }
}
