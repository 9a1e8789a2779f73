// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass), the profiler's memory
// figure and AOT's callback attribute. There is no Android runtime here: the bridge is inert; calls
// return the type's default (an inert object where a Java object is asked for) and are recorded.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>Every call made through the bridge, "class.method", for the host to read.</summary>
        public static readonly List<string> Calls = new List<string>();

        public string className { get; private set; }

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Calls.Add(className + ".<init>");
        }

        private T Answer<T>(string member)
        {
            Calls.Add(className + "." + member);
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(className + "." + member);
            return default(T);
        }

        public void Call(string methodName, params object[] args) { Answer<object>(methodName); }
        public T Call<T>(string methodName, params object[] args) { return Answer<T>(methodName); }
        public void CallStatic(string methodName, params object[] args) { Answer<object>(methodName); }
        public T CallStatic<T>(string methodName, params object[] args) { return Answer<T>(methodName); }
        public T Get<T>(string fieldName) { return Answer<T>(fieldName); }
        public T GetStatic<T>(string fieldName) { return Answer<T>(fieldName); }
        public void Set<T>(string fieldName, T val) { Answer<object>(fieldName); }
        public void SetStatic<T>(string fieldName, T val) { Answer<object>(fieldName); }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}

namespace UnityEngine.Profiling
{
    public static class Profiler
    {
        public static long GetTotalAllocatedMemoryLong()
        {
            return GC.GetTotalMemory(false);
        }
    }
}

namespace AOT
{
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type)
        {
        }
    }
}
