// Stand-in for UnityEngine.Shader (Unity engine): a named shader; nothing is compiled or drawn.
namespace UnityEngine
{
    public class Shader : Object
    {
        // Blank placeholder.
        protected Shader() { }

        // Returns a shader carrying that name (the stand-in has no shader library to search).
        public static Shader Find(string name)
        {
            Shader s = new Shader();
            s.name = name;
            return s;
        }
    }
}
