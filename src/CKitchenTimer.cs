using UnityEngine;

/// <summary>
/// A countdown advanced by the frame time; isDone once the duration has run out.
/// </summary>
public class CKitchenTimer
{
    private float duration;
    private float elapsed;

    public CKitchenTimer(float seconds)
    {
        duration = seconds;
    }

    public bool isDone
    {
        get { return elapsed >= duration; }
    }

    public void UpdateDeltaTime()
    {
        elapsed += Time.deltaTime;
    }

    public void Reset()
    {
        elapsed = 0f;
    }
}
