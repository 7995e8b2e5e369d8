/*
 * Snaps this object back to the world origin once its z exceeds 200.
 */
using UnityEngine;

public class LoadGameCameraMover : MonoBehaviour
{
    void Update()
    {
        if (transform.position.z > 200f)
        {
            transform.position = Vector3.zero;
        }
    }
}
