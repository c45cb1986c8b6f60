using UnityEngine;

/// <summary>
/// Session trajectory graph with its shot rows (the LineGraphSwingSelection children): one row is
/// selected at a time, and a row's lines take the menu colour of its state.
/// </summary>
public class SessionGraph : MonoBehaviour
{
    public Color TrajGraphMenuSelectedColor = Color.white;
    public Color TrajGraphMenuUnSelectedColor = Color.grey;

    public void UnSelectAll()
    {
        foreach (LineGraphSwingSelection row in GetComponentsInChildren<LineGraphSwingSelection>())
        {
            row.Unselected();
        }
    }

    public void LineGraphRenderColor(LineGraphSwingSelection row, bool selected)
    {
        Color c = selected ? TrajGraphMenuSelectedColor : TrajGraphMenuUnSelectedColor;
        Tint(row.rowData.sideGraph, c);
        Tint(row.rowData.topGraph, c);
    }

    void Tint(GameObject line, Color c)
    {
        foreach (UIWidget w in line.GetComponentsInChildren<UIWidget>())
        {
            w.color = c;
        }
    }
}
