using UnityEngine;

/*
 * Keeps this object (a label, a sprite) turned toward CameraToFace, so it reads the same from every
 * angle. Does nothing while no camera is set.
 */

public class CameraFacingBillboard : MonoBehaviour
{
    public Camera CameraToFace;

    private void LateUpdate()
    {
        if (CameraToFace != null)
        {
            transform.rotation = CameraToFace.transform.rotation;
        }
    }
}
