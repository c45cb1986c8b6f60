using UnityEngine;

/// <summary>
/// Label of a stats axis divider (month name or year).
/// </summary>
public class SetRowLabel : MonoBehaviour
{
    public UILabel label;

    public void SetLabel(string text)
    {
        label.text = text;
    }
}
