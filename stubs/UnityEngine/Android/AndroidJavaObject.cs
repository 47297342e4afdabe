// Stand-in for the engine's Android bridge (UnityEngine.AndroidJavaObject/AndroidJavaClass): every call reaches AndroidActivityStandIn.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal readonly string ClassName;
        private bool disposed;

        /// <summary>
        /// Arguments are ignored and no Java object is made, unlike Unity, which builds one through
        /// JNI.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args)
        {
            ClassName = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return As<T>(Invoke(methodName, args));
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return As<T>(Invoke(methodName, args));
        }

        /// <summary>
        /// Only UnityPlayer.currentActivity is answered; any other field gives default(T), unlike
        /// Unity, which reads the Java field.
        /// </summary>
        public T GetStatic<T>(string fieldName)
        {
            return As<T>(AndroidActivityStandIn.GetStatic(ClassName, fieldName));
        }

        public void Dispose()
        {
            disposed = true;
        }

        private object Invoke(string methodName, object[] args)
        {
            if (disposed)
            {
                throw new ObjectDisposedException(ClassName);
            }
            return AndroidActivityStandIn.Invoke(ClassName, methodName, args ?? new object[0]);
        }

        private static T As<T>(object value)
        {
            if (value == null)
            {
                return default(T);
            }
            if (value is T)
            {
                return (T)value;
            }
            return (T)Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
