// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy): there is no Java here, so making a Java object throws, as it does off Android in Unity (code that catches it then takes its non-Android path); a class handle is made and every call and field read on it returns the type's default (null, 0, false); Application.platform is LinuxPlayer, so only direct calls reach these.
using System;

namespace UnityEngine
{
    public partial class AndroidJavaObject : IDisposable
    {
        /// <summary>Stub-only: the Java class name given to the constructor.</summary>
        public string ClassName { get; private set; }

        public AndroidJavaObject(string className, params object[] args) { throw new Exception("JNI: no Java object " + className + " off Android"); }
        internal AndroidJavaObject(string className, bool isClass) { ClassName = className; }

        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) { return default(T); }
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
        public T Get<T>(string fieldName) { return default(T); }
        public void Set<T>(string fieldName, T val) { }
        public T GetStatic<T>(string fieldName) { return default(T); }
        public void SetStatic<T>(string fieldName, T val) { }
        public IntPtr GetRawObject() { return IntPtr.Zero; }
        public IntPtr GetRawClass() { return IntPtr.Zero; }
        public void Dispose() { }
    }

    public partial class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true) { }
    }

    public partial class AndroidJavaProxy
    {
        public readonly string javaInterfaceName;
        public AndroidJavaProxy(string javaInterface) { javaInterfaceName = javaInterface; }
    }
}
