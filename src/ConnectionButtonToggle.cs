/*
 * Shows the connection state of the box as an indicator, checked every frame. The indicator is
 * yellow while the license is being checked, a fixed colour when connected, and hidden in any
 * other state.
 */
using UnityEngine;

public class ConnectionButtonToggle : MonoBehaviour {
	public GameObject connectedState;
	
	// Update is called once per frame
	void Update () {
        if(ConnectedStatus.Instance.currentState == ConnectedStatus.BOX_CONNECTION_STATE.LICENSE_CHECKING)
        {
            if(!connectedState.activeInHierarchy)
            {
                connectedState.SetActive(true);
            }
            connectedState.GetComponent<UISprite>().color = Color.yellow;
        }
		else if(ConnectedStatus.Instance.currentState == ConnectedStatus.BOX_CONNECTION_STATE.CONNECTED)
		{
            if(!connectedState.activeInHierarchy)
            {
                connectedState.SetActive(true);
            }
            // The colour is set again every frame while connected, so it replaces the yellow from
            // the checking state.
            connectedState.GetComponent<UISprite>().color = new Color(0.65882355f,1,0.11764706f);
		}
		else if(connectedState.activeInHierarchy)
        {
            connectedState.SetActive(false);
        }
		
	}
}
