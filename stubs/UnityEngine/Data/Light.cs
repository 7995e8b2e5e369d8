// Stand-in for UnityEngine.Light (Unity engine): light settings held as data; nothing is lit.
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
        public Color color { get; set; } = Color.white;
    }
}
