using UnityEngine;

/// <summary>
/// The header above the club rows. Rows take their width and column positions from it; positions
/// are x offsets from the header's centre, columns share the width evenly.
/// </summary>
public class ClubHeaderBar : MonoBehaviour
{
	public int width = 1000;
	public int numColumns = 2;

	float columnWidth { get { return (float)width / numColumns; } }

	//Centre of a column's data.
	public Vector3 GetColumnDataPosition(int col)
	{
		return new Vector3(-width / 2f + columnWidth * (col + 0.5f), 0, 0);
	}

	//Divider i sits between column i and column i + 1.
	public Vector3 GetColumnDividerPosition(int i)
	{
		return new Vector3(-width / 2f + columnWidth * (i + 1), 0, 0);
	}
}
