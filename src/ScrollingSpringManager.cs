/*
 * In Awake, finds the UIScrollView on the same object and assigns OnDragCallback as its
 * drag-finished handler.
 */
using UnityEngine;

public class ScrollingSpringManager : MonoBehaviour
{
    UIScrollView scrollView;

    public ScrollingSpringManager()
    {
       
    }

    void Awake()
    { 
        scrollView = gameObject.GetComponent<UIScrollView>();       
        scrollView.onDragFinished = OnDragCallback;
    }

    void Start()
    {
        
    }
        
    // Update is called once per frame
    void Update()
    {
      
    }

    void OnDragCallback()
    { 
    }
}
