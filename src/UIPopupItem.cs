/*
 * One entry in a popup list. Choosing it copies its label, with carriage returns removed, into the
 * shared selection label, hides the scroll view and passes the value to UIRegistration's country
 * handler.
 */
using UnityEngine;

public class UIPopupItem : MonoBehaviour
{
    public UILabel Label;
    public GameObject Checkmark;
    public UILabel SelectionText;
    public UIButton Button;
    public GameObject ScrollView;

    public UIPopupItem()
    {
    }

    public void Start()
    {
        // Both objects are looked up by name in Start, which replaces anything assigned in the
        // inspector.
        SelectionText = GameObject.Find("SelectionText").GetComponent<UILabel>();
        ScrollView = GameObject.Find("Scroll View");
    }
    public void OnChange()
    {        
        SelectionText.text = Label.text.Replace("\r", string.Empty);
        ScrollView.SetActive(false);
        UIRegistration.Instance().CountryValueChange(SelectionText.text);
    }
}
