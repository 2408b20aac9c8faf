// Stand-in of the Unity engine's Android Java bridge. There is no Java side here: each call is
// logged with its class, method and arguments, as the device would receive it.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        protected readonly string className;
        public AndroidJavaObject(string className) { this.className = className; }
        public override string ToString() { return className; }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public void CallStatic(string methodName, params object[] args)
        {
            Debug.Log("Java " + className + "." + methodName + "(" + string.Join(", ", Array.ConvertAll(args, a => Convert.ToString(a))) + ")");
        }

        /// <summary>A static field of the class; an object field stands for the Java object it holds.</summary>
        public T GetStatic<T>(string fieldName)
        {
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + fieldName) : default(T);
        }
    }
}
