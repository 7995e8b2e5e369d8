// Stand-in for UnityEngine.Space (Unity engine): world or local coordinates.
namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }
}
