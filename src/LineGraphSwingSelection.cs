/*
 * One clickable row in a shot list that shows a shot number and yardage and switches its
 * trajectory line between selected and unselected looks. Selecting asks graphMain to unselect
 * every row, then moves this row's side and top graph objects to a new z, recolors the line and
 * labels, and swaps the backgrounds. Unselecting undoes these changes. The selected flag guards
 * both methods, so a repeated call does nothing.
 */
using UnityEngine;

public class LineGraphSwingSelection : MonoBehaviour {
	public SessionRow rowData;
	public SessionGraph graphMain;
	public UILabel shotNumLabel;
	public UILabel totalYrdLabel;
	public GameObject selectedBG;
	public GameObject unselectedBg;
	public UIToggle childToggle;
    /// <summary>
    /// Starts true, so Selected() does nothing on a fresh row until Unselected() has run once.
    /// </summary>
    public bool selected = true;

    private void Awake()
	{
		if (childToggle == null)
		{
			childToggle = gameObject.GetComponentInChildren<UIToggle>();
		}
	}

	public void SetLabels(string shotNumber, string yardAmount)
	{
		shotNumLabel.text = shotNumber;
		// For example, "250" is shown as "250 YDS".
		totalYrdLabel.text = yardAmount +" YDS";
	}

	public void Selected()
	{
		//turn off all the other lines
				
		if (!selected)
		{
			// This runs while selected is still false, before this row changes anything.
			graphMain.UnSelectAll();
			selected = true;

			//change the depth of the graph
			rowData.sideGraph.transform.localPosition = new Vector3(rowData.sideGraph.transform.localPosition.x, rowData.sideGraph.transform.localPosition.y, -2f);
			rowData.topGraph.transform.localPosition = new Vector3(rowData.topGraph.transform.localPosition.x, rowData.topGraph.transform.localPosition.y, -2f);

			graphMain.LineGraphRenderColor(this, selected);

			shotNumLabel.color = graphMain.TrajGraphMenuSelectedColor;
			totalYrdLabel.color = graphMain.TrajGraphMenuSelectedColor;
			selectedBG.SetActive(true);
			unselectedBg.SetActive(false);

			// childToggle may still be null if Awake found no UIToggle among the children.
			// Unselected never changes it.
			if(childToggle != null)
				childToggle.value = true;
		}
	}
	
	public void Unselected()
	{
		if (selected)
		{
			selected = false;

			//change the depth of the graph
			rowData.sideGraph.transform.localPosition = new Vector3(rowData.sideGraph.transform.localPosition.x, rowData.sideGraph.transform.localPosition.y, -1f);
			rowData.topGraph.transform.localPosition = new Vector3(rowData.topGraph.transform.localPosition.x, rowData.topGraph.transform.localPosition.y, -1f);

			graphMain.LineGraphRenderColor(this, selected);

			shotNumLabel.color = graphMain.TrajGraphMenuUnSelectedColor;
			totalYrdLabel.color = graphMain.TrajGraphMenuUnSelectedColor;
			unselectedBg.SetActive(true);
			selectedBG.SetActive(false);
		}
	}
}
