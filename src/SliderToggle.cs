using UnityEngine;

/// <summary>
/// On/off slider: holds its value; MoveToggle shows the on or off state to match it.
/// </summary>
public class SliderToggle : MonoBehaviour
{
    public bool defaultValue;
    public GameObject onState;
    public GameObject offState;

    private bool value;

    public void Reset()
    {
        value = defaultValue;
    }

    public void SetValue(bool newValue)
    {
        value = newValue;
    }

    public bool GetValue()
    {
        return value;
    }

    public void MoveToggle()
    {
        if (onState != null) onState.SetActive(value);
        if (offState != null) offState.SetActive(!value);
    }
}
