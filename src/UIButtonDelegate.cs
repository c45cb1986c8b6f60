/*
 * Runs an action that code assigns when the button receives OnClick; with none set, clicks do
 * nothing.
 */
using System;
using UnityEngine;

public class UIButtonDelegate : MonoBehaviour
{
    private Action m_onClick = null;

    public void SetCallbackDelegate(Action callback)
    {
        m_onClick = callback;
    }

    private void OnClick()
    {
		if (m_onClick != null)
        {
            m_onClick();            
        }
    }

}
