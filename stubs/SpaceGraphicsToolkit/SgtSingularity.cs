// Stand-in for SgtSingularity (Space Graphics Toolkit): the black hole effect; nothing is drawn.
using UnityEngine;

public class SgtSingularity : MonoBehaviour
{
    public void UpdateMaterial() { }
}
