// Stand-in for NGUI's UIRoot: the static list of enabled UI roots.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public static List<UIRoot> list = new List<UIRoot>();

    static UIRoot()
    {
        EngineHost.WorldReset += () => list.Clear();
    }

    void OnEnable()
    {
        list.Add(this);
    }

    void OnDisable()
    {
        list.Remove(this);
    }
}
