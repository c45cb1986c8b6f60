/*
 * Toggles pairs of HUD objects. Each public switch calls Show to turn one object of its pair on
 * and the other off, so the main distance shows total or carry, and the dials show ball spin or
 * spin axis. Awake sets the static instance, so it is null until a component wakes, and a later
 * component replaces it.
 */
using UnityEngine;

/// <summary>
/// Shot-data HUD ("HudPanel"): the main distance shows total or carry, the dials show ball spin or
/// spin axis.
/// </summary>
public class NumericDisplays : MonoBehaviour
{
    private static NumericDisplays _instance = null;
    public static NumericDisplays instance
    {
        get { return _instance; }
    }

    public GameObject siblingNumericDisplay;
    public GameObject totalDistance;
    public GameObject carryDistance;
    public GameObject ballSpinDials;
    public GameObject spinAxisDials;

    void Awake()
    {
        _instance = this;
    }

    public void SwitchToTotal()
    {
        Show(totalDistance, carryDistance);
    }

    public void SwitchToCarry()
    {
        Show(carryDistance, totalDistance);
    }

    public void ToggleOnBallSpinDials()
    {
        Show(ballSpinDials, spinAxisDials);
    }

    public void ToggleOnSpinAxisDials()
    {
        Show(spinAxisDials, ballSpinDials);
    }

    /// <summary>
    /// Either object may be unassigned; a null one is skipped, so the other one still changes.
    /// </summary>
    void Show(GameObject on, GameObject off)
    {
        if (on != null) on.SetActive(true);
        if (off != null) off.SetActive(false);
    }
}
