// Stand-in for NGUI's UIPanel (no rendering): a component the scripts refer to, with nothing to draw.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
}
