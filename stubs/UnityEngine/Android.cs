// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject): the Java side (the ad,
// share and sign-in services of the phone) is not rebuilt. Every call is recorded and logged and
// answers a default; nothing ever calls back into the game by itself (an activity started gives the
// focus back the next frame).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        /// <summary>Every call made through the bridge, in order: "class.Method(arg, ...)".</summary>
        public static readonly List<string> calls = new List<string>();
        internal readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Record("new", args);
        }

        internal void Record(string method, object[] args)
        {
            string line = className + "." + method + "(" + string.Join(", ", args) + ")";
            lock (calls) calls.Add(line);
            Debug.Log("[android] " + line);
        }

        static T Default<T>(string className, string member)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(className + "." + member);
            if (typeof(T) == typeof(string)) return (T)(object)(className + "." + member);
            return default;
        }

        public void Call(string methodName, params object[] args)
        {
            Record(methodName, args);
            if (methodName == "startActivity") Engine.focused = false;
        }
        public T Call<T>(string methodName, params object[] args) { Record(methodName, args); return Default<T>(className, methodName); }
        public T CallStatic<T>(string methodName, params object[] args) { Record(methodName, args); return Default<T>(className, methodName); }
        public T GetStatic<T>(string fieldName) { Record(fieldName, new object[0]); return Default<T>(className, fieldName); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
