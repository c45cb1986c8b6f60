/*
 * Sets page-indicator textures. The current page uses CurrentPage, earlier pages use ViewedPage
 * and later ones use NotViewedPage.
 */
using UnityEngine;

public class UIChangePageStatus : MonoBehaviour
{

    public UITexture[] Pages;
 
    public Texture2D CurrentPage;

    public Texture2D ViewedPage;

    public Texture2D NotViewedPage;

    private int CurrentPageCounter;
   
    // Use this for initialization
    void Start()
    {
        CurrentPageCounter = 0;
    }

    public void MovePage()
    {
        // From counter 0, this marks page 0 as viewed and page 1 as current, so Pages must have
        // more entries than the new counter.
        CurrentPageCounter++;
        Pages[CurrentPageCounter - 1].mainTexture = ViewedPage;
        Pages[CurrentPageCounter].mainTexture = CurrentPage;
    }

    public void Done()
    {
        CurrentPageCounter = 0;
        // Resets to the first page and marks every other page as not viewed.
        Pages[0].mainTexture = CurrentPage;

        for (int i = 1; i < Pages.Length; i++)
        {
            Pages[i].mainTexture = NotViewedPage;
        }
    }
  
}
