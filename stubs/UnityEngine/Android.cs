// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject): there is no Java
// side here, so each call is printed.
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : System.IDisposable
    {
        protected readonly string m_Class;
        public AndroidJavaObject(string className, params object[] args)
        {
            m_Class = className;
            Debug.Log("Java: new " + className + "(" + Args(args) + ")");
        }
        protected AndroidJavaObject(string name, bool quiet) { m_Class = name; }
        static T Result<T>(string name)
        {
            if (typeof(T) == typeof(string)) return (T)(object)name;
            // Any other return type gives its default (0, false) here; Java would supply a real
            // value.
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(name, true) : default(T);
        }
        protected static string Args(object[] args) { return string.Join(", ", (args ?? new object[0]).Select(a => a is AndroidJavaObject j ? j.m_Class : "" + a)); }
        public void Call(string method, params object[] args) { Debug.Log("Java: " + m_Class + "." + method + "(" + Args(args) + ")"); }
        public T Call<T>(string method, params object[] args)
        {
            Debug.Log("Java: " + m_Class + "." + method + "(" + Args(args) + ")");
            return Result<T>(m_Class + "." + method + "()");
        }
        public T GetStatic<T>(string field)
        {
            Debug.Log("Java: " + m_Class + "." + field);
            return Result<T>(m_Class + "." + field);
        }
        public T CallStatic<T>(string method, params object[] args)
        {
            Debug.Log("Java: " + m_Class + "." + method + "(" + Args(args) + ")");
            return Result<T>(m_Class + "." + method + "()");
        }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true) { Debug.Log("Java: class " + className); }
    }
}
