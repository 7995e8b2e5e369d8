/*
 * Two camera modes: Pan, which is 0 and the default, and Rotate.
 */
namespace uk.co.brirodex.pocketuniverse.input
{
    public enum CameraMovementMode
    {
        Pan,
        Rotate
    }
}
