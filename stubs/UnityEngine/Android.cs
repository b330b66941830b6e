// Stand-in for Unity's Android Java bridge: records each CallStatic as "ClassName.method(args)".
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public class AndroidJavaClass : IDisposable
    {
        public static readonly List<string> Calls = new List<string>();
        readonly string className;

        public AndroidJavaClass(string className) { this.className = className; }

        public void CallStatic(string methodName, params object[] args)
        {
            string[] a = new string[args == null ? 0 : args.Length];
            for (int i = 0; i < a.Length; i++) a[i] = Convert.ToString(args[i], CultureInfo.InvariantCulture);
            Calls.Add(className + "." + methodName + "(" + string.Join(",", a) + ")");
        }

        /// <summary>
        /// Dispose here releases nothing, while Unity's frees the Java class reference it holds.
        /// </summary>
        public void Dispose() { }
    }
}
