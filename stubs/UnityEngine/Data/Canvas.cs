// Stand-in for UnityEngine.Canvas (Unity engine): the UI root component; only its presence is used.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
    }
}
