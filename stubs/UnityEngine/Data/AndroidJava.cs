// Stand-in for UnityEngine.AndroidJavaObject and AndroidJavaClass (Unity engine): a device's Java bridge, used
// only for the share intent. There is no device here: every call is only recorded in Requests (stand-in only, not
// engine API) and returns default, except that a Java object result comes back as a plain empty AndroidJavaObject
// so that chained calls are recorded too.
namespace UnityEngine
{
    public class AndroidJavaObject : System.IDisposable
    {
        // Each call made on the bridge, as "method(arg, ...)", in order; cleared by Engine.Reset.
        public static readonly System.Collections.Generic.List<string> Requests = new System.Collections.Generic.List<string>();

        public AndroidJavaObject(string className, params object[] args) { }

        public void Call(string methodName, params object[] args) { Record(methodName, args); }
        public T Call<T>(string methodName, params object[] args) { Record(methodName, args); return Result<T>(); }
        public T CallStatic<T>(string methodName, params object[] args) { Record(methodName, args); return Result<T>(); }
        public T GetStatic<T>(string fieldName) { return Result<T>(); }

        private static void Record(string methodName, object[] args)
        {
            Requests.Add(methodName + "(" + string.Join(", ", args) + ")");
        }
        public void Dispose() { }

        private static T Result<T>()
        {
            if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T))) return (T)(object)new AndroidJavaObject("java.lang.Object");
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
