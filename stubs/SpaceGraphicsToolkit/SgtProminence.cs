// Stand-in for SgtProminence (Space Graphics Toolkit): the star prominence effect's settings; nothing is drawn.
using UnityEngine;

public class SgtProminence : MonoBehaviour
{
    public Color Color = Color.white;
    public bool ClipNear;
    public bool FadeEdge;

    public void UpdateMaterial() { }
}
