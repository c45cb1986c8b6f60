// Stand-in for NGUI's UIPanel (no rendering): the panel's alpha.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;
}
