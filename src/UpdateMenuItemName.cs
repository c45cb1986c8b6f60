/*
 * Keeps this object's label showing its parent popup list's current value, copying it once at
 * Start and again on every change.
 */
using UnityEngine;

public class UpdateMenuItemName : MonoBehaviour {

	private UIPopupList menu;
	private UILabel thisLabel;
	private EventDelegate ed	= new EventDelegate();
 
    private void Start()
    {
        menu = transform.parent.gameObject.GetComponent<UIPopupList>();
        thisLabel = transform.gameObject.GetComponent<UILabel>();
        thisLabel.text = menu.value;
        // Set binds by method name, so renaming ChangeTxt breaks the change binding.
        ed.Set(this, "ChangeTxt");
        menu.onChange.Add(ed);
    }
 
    public void ChangeTxt()
    {
        if (thisLabel != null)
        {
            thisLabel.text = menu.value;
        }
    }
}
