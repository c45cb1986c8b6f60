// Stand-in for NGUI's UIInput (no keyboard): the typed text, never null.
using UnityEngine;

public class UIInput : MonoBehaviour
{
    [SerializeField] string mValue = "";

    public string value
    {
        get { return mValue; }
        set { mValue = value ?? ""; }
    }
}
