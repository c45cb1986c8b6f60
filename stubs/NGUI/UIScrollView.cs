// Stand-in for NGUI's UIScrollView (no dragging here): holds the drag-finished notification.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragNotification();

    public OnDragNotification onDragFinished;
}
