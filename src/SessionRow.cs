using UnityEngine;

/// <summary>
/// One shot of a session: its line in the side-view and top-view graphs.
/// </summary>
public class SessionRow : MonoBehaviour
{
    public GameObject sideGraph;
    public GameObject topGraph;
}
