// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy): there is no Java here, so making a Java object throws, as it does off Android in Unity (code that catches it then takes its non-Android path); a class handle is made and every call and field read on it returns the type's default (null, 0, false), but for a device on which no other app is installed: UnityPlayer.currentActivity is an activity, whose getPackageManager is a package manager, whose getLaunchIntentForPackage is null; Application.platform is LinuxPlayer, so only direct calls reach these.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class AndroidJavaObject : IDisposable
    {
        /// <summary>Stub-only: the Java class name given to the constructor.</summary>
        public string ClassName { get; private set; }

        public AndroidJavaObject(string className, params object[] args) { throw new Exception("JNI: no Java object " + className + " off Android"); }
        internal AndroidJavaObject(string className, bool isClass) { ClassName = className; }

        /// <summary>The Java objects that a member of a class gives, by "class.member".</summary>
        static readonly Dictionary<string, string> s_device = new Dictionary<string, string>
        {
            { "com.unity3d.player.UnityPlayer.currentActivity", "android.app.Activity" },
            { "android.app.Activity.getPackageManager", "android.content.pm.PackageManager" },
        };

        T Answer<T>(string member)
        {
            string made;
            if (typeof(T) == typeof(AndroidJavaObject) && s_device.TryGetValue(ClassName + "." + member, out made))
                return (T)(object)new AndroidJavaObject(made, false);
            return default(T);
        }

        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) { return Answer<T>(methodName); }
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
        public T Get<T>(string fieldName) { return default(T); }
        public void Set<T>(string fieldName, T val) { }
        public T GetStatic<T>(string fieldName) { return Answer<T>(fieldName); }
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
