// Stand-in for NGUI's UIWidget (no rendering): a widget's size and tint; setting color takes effect at once.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public int width = 100;
    public int height = 100;
    public Color color = Color.white;
}
