// Stand-in for UnityEngine.AndroidJavaObject and AndroidJavaClass (Unity engine): a device's Java bridge, used
// only for the share intent. There is no device here: every call does nothing and returns default, except that a
// Java object result comes back as a plain empty AndroidJavaObject so that chained calls also do nothing.
namespace UnityEngine
{
    public class AndroidJavaObject : System.IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }

        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) { return Result<T>(); }
        public T CallStatic<T>(string methodName, params object[] args) { return Result<T>(); }
        public T GetStatic<T>(string fieldName) { return Result<T>(); }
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
