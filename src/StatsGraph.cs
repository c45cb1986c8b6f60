using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Plots the stats points from the start of the span to today: x runs over the axis width, y is
/// the value scaled to the tallest point. Each call replaces the previous plot.
/// </summary>
public class StatsGraph : MonoBehaviour
{
    public GameObject point;
    public float width = StatsManager.xWidth;
    public float height = 300;

    private List<GameObject> plotted = new List<GameObject>();

    public void CreateGraph(List<DataPoint> points, TimeSpan span)
    {
        foreach (GameObject g in plotted)
        {
            DestroyImmediate(g);
        }
        plotted.Clear();
        point.SetActive(false);

        DateTime start = DateTime.Today - span;
        List<DataPoint> shown = points.FindAll(p => p.date >= start && p.date <= DateTime.Today);
        float max = 0;
        foreach (DataPoint p in shown)
        {
            max = Mathf.Max(max, p.value);
        }
        foreach (DataPoint p in shown)
        {
            GameObject clone = Instantiate(point) as GameObject;
            clone.transform.parent = transform;
            clone.transform.localScale = Vector3.one;
            float x = (float)((p.date - start).TotalDays / span.TotalDays) * width;
            clone.transform.localPosition = new Vector3(x, max > 0 ? p.value / max * height : 0, 0);
            clone.SetActive(true);
            plotted.Add(clone);
        }
    }
}
