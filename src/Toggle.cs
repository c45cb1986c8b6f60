/*
 * A two-sided switch: a knob slides to the left or right edge of a background sprite, and the
 * label on the active side turns green while the other turns grey. Start measures both sprites and
 * applies the default RIGHT state. SwapState flips the side and then calls the callback for the
 * new side; SetState alone moves the knob without calling any callback.
 */
using UnityEngine;

public class Toggle : MonoBehaviour {

	public GameObject toggleBGField;
	public GameObject toggleSwitch;

	public UILabel labelLeft;
	public UILabel labelRight;

	private float toggleBGFieldHalfWidth;
	private float switchOffsetFromSides;

	public enum STATE
	{
		LEFT,
		RIGHT
	}

	public delegate void OnToggleLeft();
	public delegate void OnToggleRight();
	public OnToggleLeft onToggleLeftDelegate;
	public OnToggleRight onToggleRightDelegate;

	private Color activeColor = new Color (140f/255f, 198f/255f, 2f/255f);
	private Color inactiveColor = Color.grey;

	private STATE _toggleState = STATE.RIGHT;
	public STATE toggleState
	{
		get {
			return _toggleState;
		}
	}

	// Use this for initialization
	void Start () {
		switchOffsetFromSides = toggleSwitch.GetComponent<UISprite> ().width/2f;
		toggleBGFieldHalfWidth = toggleBGField.GetComponent<UISprite> ().width / 2f;

		// Parenting the knob to the background makes its local x relative to the background's
		// centre.
		toggleSwitch.transform.parent = toggleBGField.transform;
		toggleSwitch.transform.localPosition = Vector3.zero;
		toggleSwitch.transform.localScale = Vector3.one;

		SetState (_toggleState);
	}

	public void SetState(STATE newState)
	{
		_toggleState = newState;

		float switchXPos = 0;

		switch (_toggleState) {
		case STATE.LEFT:
			// For example, with a background 200 wide and a knob 40 wide, LEFT gives -100 + 20 =
			// -80 and RIGHT gives 80, so the knob sits flush inside each edge.
			switchXPos = (toggleBGFieldHalfWidth * -1) + switchOffsetFromSides;
			labelLeft.color = activeColor;
			labelRight.color = inactiveColor;
			break;
		case STATE.RIGHT:
			switchXPos = toggleBGFieldHalfWidth - switchOffsetFromSides;
			labelLeft.color = inactiveColor;
			labelRight.color = activeColor;
			break;
		default:
			break;
		}

		toggleSwitch.transform.localPosition = new Vector3 (switchXPos, 0, 0);
	}

	public void SwapState()
	{
		// The callback runs after SetState, so it sees the new state.
		if (_toggleState == STATE.LEFT) {
			SetState(STATE.RIGHT);
			if(onToggleRightDelegate != null)
			{
				onToggleRightDelegate();
			}
		} else {
			SetState(STATE.LEFT);
			if(onToggleLeftDelegate != null)
			{
				onToggleLeftDelegate();
			}
		}
	}
}
