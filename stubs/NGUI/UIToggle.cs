// Stand-in for NGUI's UIToggle: a checkbox or radio button that fires onChange when its value changes.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    public static List<UIToggle> list = new List<UIToggle>();
    public static UIToggle current;

    public int group;
    public bool startsActive;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    bool mIsActive;
    bool mStarted;

    static UIToggle()
    {
        EngineHost.WorldReset += () => { list.Clear(); current = null; };
    }

    // Before Start the value is startsActive; a grouped toggle is only turned off by switching another on.
    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            if (!mStarted) startsActive = value;
            else if (value || group == 0) Set(value);
        }
    }

    // Prefers a toggle other than the one whose onChange is running, so a handler can switch its own toggle off.
    public static UIToggle GetNonActiveToggle(int group)
    {
        UIToggle found = null;
        foreach (UIToggle t in list)
        {
            if (t.group != group || t.value) continue;
            if (t != current) return t;
            found = t;
        }
        return found;
    }

    void OnEnable()
    {
        list.Add(this);
    }

    void OnDisable()
    {
        list.Remove(this);
    }

    void Start()
    {
        mStarted = true;
        mIsActive = !startsActive;
        Set(startsActive);
    }

    void OnClick()
    {
        if (enabled) value = group != 0 || !value;
    }

    void Set(bool state)
    {
        if (state == mIsActive) return;
        if (state && group != 0)
        {
            foreach (UIToggle t in list.ToArray())
            {
                if (t == this || t.group != group) continue;
                if (t.mStarted) t.Set(false);
                else t.startsActive = false;
            }
            if (mIsActive) return;
        }
        mIsActive = state;
        // Nested sets (from inside an onChange handler) fire their own onChange too; current is restored afterwards.
        UIToggle previous = current;
        current = this;
        try { EventDelegate.Execute(onChange); }
        finally { current = previous; }
    }
}
