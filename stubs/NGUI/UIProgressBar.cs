// Stand-in for NGUI's UIProgressBar (no rendering): the fill value and the widgets that draw it.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    public float value;
    public UIWidget backgroundWidget;
    public UIWidget foregroundWidget;
}
