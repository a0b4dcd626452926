// Stand-in for Unity's UnityEngine.AndroidJavaObject, AndroidJavaClass and AndroidJavaRunnable (no Android here):
// every call is logged; runOnUiThread runs its runnable at once; a Toast's show prints its text.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject
    {
        readonly string className;
        readonly object[] made;   // the arguments this object was made with (a toast keeps its text here)

        public AndroidJavaObject(string className, params object[] args) { this.className = className; made = args; }

        static string Show(object[] args) { return string.Join(", ", Array.ConvertAll(args, a => a == null ? "null" : a.ToString())); }
        void Log(string member, object[] args) { Debug.Log("[Android] " + className + "." + member + (args == null ? "" : "(" + Show(args) + ")")); }

        public void Call(string methodName, params object[] args)
        {
            Log(methodName, args);
            if (methodName == "runOnUiThread" && args.Length > 0 && args[0] is AndroidJavaRunnable run) run();
            if (methodName == "show" && className == "android.widget.Toast" && made.Length > 1) Debug.Log("Toast: " + made[1]);
        }
        public T CallStatic<T>(string methodName, params object[] args)
        {
            Log(methodName, args);
            return methodName == "makeText" && typeof(T) == typeof(AndroidJavaObject)
                ? (T)(object)new AndroidJavaObject(className, args) : Make<T>(methodName, args);
        }
        public T GetStatic<T>(string fieldName) { Log(fieldName, null); return Make<T>(fieldName, null); }
        static T Make<T>(string name, object[] args)
        {
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(name, args ?? new object[0]) : default(T);
        }
        public override string ToString() { return className; }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
