// Stand-in for UnityEngine.TextAsset (Unity engine): a text file's contents.
namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly string m_text;

        public TextAsset() : this("") { }
        public TextAsset(string text) { m_text = text ?? ""; }

        public string text { get { return m_text; } }
        public override string ToString() { return m_text; }
    }
}
