/*
 * Copies the popup list's selected value to a label, stripping carriage returns.
 */
using UnityEngine;

public class UIComboSelectionChange : MonoBehaviour {
	
	public UIPopupList List;
	public UILabel SelectionText;
	
	public void OnValueChange() {
		SelectionText.text = List.value.Replace("\r", string.Empty);
	}
}
