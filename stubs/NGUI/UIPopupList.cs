// Stand-in for NGUI's UIPopupList (no drop-down shown): items, the chosen value and onChange fired on every set.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
    public static UIPopupList current;

    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] string mSelectedItem;

    static UIPopupList()
    {
        EngineHost.WorldReset += () => current = null;
    }

    // Any string is accepted (not checked against items); every set fires onChange, nested sets too.
    public string value
    {
        get { return mSelectedItem; }
        set
        {
            mSelectedItem = value;
            UIPopupList previous = current;
            current = this;
            try { EventDelegate.Execute(onChange); }
            finally { current = previous; }
        }
    }

    void Start()
    {
        value = string.IsNullOrEmpty(mSelectedItem) && items != null && items.Count > 0 ? items[0] : mSelectedItem;
    }
}
