// Stand-in for NGUI's UITexture (no rendering): the texture it shows.
using UnityEngine;

public class UITexture : UIWidget
{
    public Texture mainTexture;
}
