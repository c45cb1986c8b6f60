/*
 * Shows a popup with a header and a message, which Update hides once its countdown runs out, or
 * sooner when the background is clicked.
 */
using UnityEngine;

[System.Serializable]
public class EvaluationPeriodWindowData
{
    public EvaluationPeriodWindowUI Ui;

    private float _delayTime;

    private bool _isHidden;

    public EvaluationPeriodWindowData()
    {
    }

    public void Show(string header, string body, float delay = 5f)
    {
        if (Ui.Root.activeSelf)
            return;

        _isHidden = false;

        Ui.Root.SetActive(true);

        // A zero or negative delay keeps the old countdown; after a Hide that value is -0.1, so
        // the next Update closes the window at once.
        if (delay > 0)
        {
            _delayTime = delay;
        }

        Ui.Header.text = header;
        Ui.WarningText.text = body;
    }

    public void Hide()
    {
        _isHidden = true;

        Ui.Root.SetActive(false);
        _delayTime = -0.1f; 
    }

    public void Update()
    {
        _delayTime -= Time.deltaTime;

        if (_delayTime < 0 && !_isHidden)
            Hide();
    }

    public void OnBackgroundButtonClicked(GameObject go)
    {
        Hide();
    }
}
