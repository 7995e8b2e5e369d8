// Stand-in for UnityEngine.AnimationCurve (Unity engine): only held and handed on by the game, never evaluated.
namespace UnityEngine
{
    public class AnimationCurve
    {
        public AnimationCurve() { }
    }
}
