using UnityEngine;
using System.Collections;

/// <summary>
/// Intro popup of a challenge: shows a title and text until it is turned off or faded out.
/// </summary>
public class TutorialPopUp : MonoBehaviour
{
    public UILabel titleLabel;
    public UILabel bodyLabel;
    public float fadeSeconds = 0.5f;

    public void PupUpTutorial(string title, string body)
    {
        titleLabel.text = title;
        bodyLabel.text = body;
        gameObject.SetActive(true);
    }

    public bool isActive()
    {
        return gameObject.activeSelf;
    }

    public void TurnOffPopUp()
    {
        gameObject.SetActive(false);
    }

    public void FadeOutPanel()
    {
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(FadeOut());
        }
    }

    IEnumerator FadeOut()
    {
        yield return new WaitForSeconds(fadeSeconds);
        TurnOffPopUp();
    }
}
