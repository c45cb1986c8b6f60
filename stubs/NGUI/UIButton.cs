// Stand-in for NGUI's UIButton: runs its onClick delegates when clicked.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    // Enabled means clickable: the behaviour and its collider are both on.
    public bool isEnabled
    {
        get { Collider c = collider; return enabled && c != null && c.enabled; }
        set { Collider c = collider; if (c != null) c.enabled = value; }
    }

    void OnClick()
    {
        if (enabled) EventDelegate.Execute(onClick);
    }
}
