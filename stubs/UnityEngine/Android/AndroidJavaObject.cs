// Stand-in for UnityEngine.AndroidJavaObject: there is no Java side; the object records the calls made on it
// and answers the default value.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args) { ClassName = className; }

        public string ClassName { get; }
        /// <summary>The methods called, with their arguments, in order (stand-in record).</summary>
        public List<(string method, object[] args)> Calls { get; } = new List<(string, object[])>();

        public void Call(string methodName, params object[] args) { Calls.Add((methodName, args)); }
        public T Call<T>(string methodName, params object[] args) { Calls.Add((methodName, args)); return default(T); }
    }
}
