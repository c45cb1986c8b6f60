using UnityEngine;

/// <summary>
/// Added at runtime to any menu: slides it in from one side and back out over slideTime. A menu
/// that has slid out is hidden and handed back to MenuManager to leave the stack.
/// </summary>
public class SlideInAndOut : MonoBehaviour
{
    public float slideTime = 0.3f;
    /// <summary>
    /// Where the menu waits, relative to its own place, while it is out.
    /// </summary>
    public Vector3 outOffset = new Vector3(-1200f, 0f, 0f);

    bool mSliding;
    bool mVisible;
    bool mHomeKnown;
    Vector3 mHome;
    float mElapsed;

    /// <summary>
    /// A slide starts moving on the next frame, so a swap can send one menu out and the next in
    /// at the same click.
    /// </summary>
    public bool isSliding { get { return mSliding && mElapsed > 0f; } }
    public bool isVisible { get { return mVisible; } }

    public void SlideIn()
    {
        if (mVisible)
        {
            return;
        }
        RememberHome();
        mVisible = true;
        StartSlide();
        transform.localPosition = mHome + outOffset;
        gameObject.SetActive(true);
    }

    public void SlideOut()
    {
        if (!mVisible)
        {
            return;
        }
        RememberHome();
        mVisible = false;
        StartSlide();
    }

    void RememberHome()
    {
        if (!mHomeKnown)
        {
            mHome = transform.localPosition;
            mHomeKnown = true;
        }
    }

    void StartSlide()
    {
        mSliding = true;
        mElapsed = 0f;
    }

    void Update()
    {
        if (!mSliding)
        {
            return;
        }
        mElapsed += Time.deltaTime;
        float t = mElapsed >= slideTime ? 1f : mElapsed / slideTime;
        Vector3 from = mVisible ? mHome + outOffset : mHome;
        Vector3 to = mVisible ? mHome : mHome + outOffset;
        transform.localPosition = Vector3.Lerp(from, to, t);
        if (t < 1f)
        {
            return;
        }
        mSliding = false;
        if (!mVisible)
        {
            // Hidden menus wait at their own place, so showing them another way looks right.
            transform.localPosition = mHome;
            gameObject.SetActive(false);
            MenuManager.RequestRemoveFromStack(this);
        }
    }
}
