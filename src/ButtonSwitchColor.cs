/*
 * Drives two separate images of a button. A child named "Image" is tinted grey or white when the
 * button is disabled or enabled. A highlight sprite turns white or clear on press, hover and
 * select, but only while the button is not greyed out.
 */
using UnityEngine;

public class ButtonSwitchColor : MonoBehaviour {
	public UISprite buttonImage;

	private bool isGrayedOut;
	private UIWidget _buttonImage;

	public void SetIsGrayedOut(bool newIsGrayedOut) {

		// The child widget is looked up on first call and cached; if no "Image" child exists, the
		// tint is skipped.
		if (_buttonImage == null) {
			Transform imageTrans = this.transform.FindChild ("Image");
			if (imageTrans != null) {
				_buttonImage = imageTrans.GetComponent<UIWidget> ();
			}
		}

		// A repeated state returns early, so no tween restarts.
		if (newIsGrayedOut == isGrayedOut) {
			return;
		}

		isGrayedOut = newIsGrayedOut;
		if (isGrayedOut) {
			if (_buttonImage != null) {
				TweenColor.Begin (_buttonImage.gameObject, 0.3f, Color.grey);
			}
		}
		else {
			if (_buttonImage != null) {
				TweenColor.Begin (_buttonImage.gameObject, 0.3f, Color.white);
			}
		}

	}

	void OnPress(bool isDown)
	{

		if (!isGrayedOut) {
			if (buttonImage != null) {
				if (isDown) {
					buttonImage.color = Color.white;
				} else {
					buttonImage.color = Color.clear;
				}
			}
		}
	}

	void OnHover(bool isDown)
	{
		if (!isGrayedOut) {
			if (buttonImage != null) {
				if (isDown) {
					buttonImage.color = Color.white;
				} else {
					buttonImage.color = Color.clear;
				}
			}
		}
	}

	void OnSelect(bool selected)
	{
		if (!isGrayedOut) {
			if (buttonImage != null) {
				// Selection clears the highlight and deselection shows it, the opposite of press
				// and hover.
				if (selected) {
					buttonImage.color = Color.clear;
				} else {
					buttonImage.color = Color.white;
				}
			}
		}
		
	}
}
