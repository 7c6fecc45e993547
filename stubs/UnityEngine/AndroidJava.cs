// Stand-in for the engine's (Unity's) Android bridge, and behind it for the Android sign-in SDK
// that Title2 calls; this is neither. u3d_initSDK, u3d_login and u3d_openUsercenter answer on a
// later frame by SendMessage to the named object and method with "1,<token>,<user id>,<name>"
// (user id from env SOLLAVO_SDK_USER_ID, default "player1"), or "0,,," when SOLLAVO_SDK_FAIL=1.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal AndroidJavaObject()
        {
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            if (methodName == "getInstance" && typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject();
            }
            return default(T);
        }

        public void Call(string methodName, params object[] args)
        {
            switch (methodName)
            {
            case "u3d_initSDK":
            case "u3d_login":
            case "u3d_openUsercenter":
                string objectName = (string)args[0];
                string callback = (string)args[1];
                string answer = Answer();
                EngineLoop.Later(delegate()
                {
                    GameObject target = GameObject.Find(objectName);
                    if (target != null)
                    {
                        target.SendMessage(callback, answer);
                    }
                });
                break;
            }
        }

        private static string Answer()
        {
            if (Environment.GetEnvironmentVariable("SOLLAVO_SDK_FAIL") == "1")
            {
                return "0,,,";
            }
            string userId = Environment.GetEnvironmentVariable("SOLLAVO_SDK_USER_ID");
            if (string.IsNullOrEmpty(userId))
            {
                userId = "player1";
            }
            return "1," + Guid.NewGuid().ToString("N") + "," + userId + "," + userId;
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }
    }
}
