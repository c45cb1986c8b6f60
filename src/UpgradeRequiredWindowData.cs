/*
 * Shows a window at the caller's position and hides it when a countdown drops below zero. As a
 * plain class, it counts down only while its owner calls Update every frame.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class UpgradeRequiredWindowData {
    public UpgradeRequiredWindowUI Ui;

    private float _delayTime;

    private bool _isHidden;

    public void Show(GameObject callerObject, float delay = 3f) {
        // While the window is visible, repeated Show calls neither move it nor reset the
        // countdown.
        if (Ui.Root.activeSelf) return;

        _isHidden = false;
        Ui.Root.SetActive(true);

        if (callerObject != null)
            Ui.Origin.position = callerObject.transform.position;

        // With a delay of zero or less, the countdown keeps its older negative value, so the next
        // Update hides the window immediately.
        if (delay > 0) _delayTime = delay;
    }

    private IEnumerator HideAfterDelay(float delay) {
        yield return new WaitForSeconds(delay);
        Hide();
    }

    public void Hide() {
        _isHidden = true;
        Ui.Root.SetActive(false);
        Ui.Origin.position = Vector3.zero;

        _delayTime = -0.1f;
    }

    public void Update() {
        _delayTime -= Time.deltaTime;
        if(_delayTime < 0 && !_isHidden)
            Hide();
    }
}
