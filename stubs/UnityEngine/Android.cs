// Stand-in for the game engine's Android Java bridge (AndroidJavaObject, AndroidJavaClass), written
// from the calls in src/. There is no Java side: calls return defaults, GetStatic of an object
// gives a blank AndroidJavaObject, and each Call is reported to CallHandler when the host sets it.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        // Host hook: (method name, arguments) of every Call on any AndroidJavaObject.
        public static Action<string, object[]> CallHandler;

        public AndroidJavaObject(string className, params object[] args) { }

        public void Call(string methodName, params object[] args) { CallHandler?.Invoke(methodName, args); }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            CallHandler?.Invoke(methodName, args);
            return default(ReturnType);
        }

        public void CallStatic(string methodName, params object[] args) { }
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return default(ReturnType); }

        public FieldType Get<FieldType>(string fieldName) { return Blank<FieldType>(fieldName); }
        public void Set<FieldType>(string fieldName, FieldType val) { }
        public FieldType GetStatic<FieldType>(string fieldName) { return Blank<FieldType>(fieldName); }

        static FieldType Blank<FieldType>(string fieldName)
        {
            if (typeof(FieldType) == typeof(AndroidJavaObject)) return (FieldType)(object)new AndroidJavaObject(fieldName);
            return default(FieldType);
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
