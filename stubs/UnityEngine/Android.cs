// Stand-in for UnityEngine's Android Java bridge (AndroidJavaObject/AndroidJavaClass): an Intent keeps its action, type
// and extras, and startActivity writes the intent to the log and to StartedIntents.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>Intents passed to startActivity, oldest first (for tests).</summary>
        public static readonly List<AndroidJavaObject> StartedIntents = new List<AndroidJavaObject>();

        static readonly Dictionary<string, object> statics = new Dictionary<string, object>();

        public string ClassName { get; }
        public string Action { get; private set; }
        public string Type { get; private set; }
        public Dictionary<string, object> Extras { get; } = new Dictionary<string, object>();

        public AndroidJavaObject(string className) => ClassName = className;

        public void Call(string methodName, params object[] args) => Invoke(methodName, args);
        public ReturnType Call<ReturnType>(string methodName, params object[] args) => Convert<ReturnType>(Invoke(methodName, args));

        /// <summary>Known Android constants by their value; other static strings read as "Class.FIELD"; objects are made
        /// once per class and field (e.g. UnityPlayer.currentActivity).</summary>
        public FieldType GetStatic<FieldType>(string fieldName)
        {
            string key = ClassName + "." + fieldName;
            if (!statics.TryGetValue(key, out var v))
            {
                if (typeof(FieldType) == typeof(string)) v = KnownConstant(fieldName) ?? key;
                else if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(FieldType))) v = new AndroidJavaObject(fieldName == "currentActivity" ? "com.unity3d.player.UnityPlayerActivity" : key);
                else v = default(FieldType);
                statics[key] = v;
            }
            return Convert<FieldType>(v);
        }

        /// <summary>
        /// Does nothing, unlike Unity, which releases the Java object reference.
        /// </summary>
        public void Dispose() { }

        /// <summary>
        /// Only setAction, setType, putExtra and startActivity have an effect; any other method
        /// returns the object itself on an Intent and null on other classes, where Unity calls the
        /// Java method through JNI.
        /// </summary>
        object Invoke(string method, object[] args)
        {
            args ??= new object[0];
            switch (method)
            {
                case "setAction": Action = args.Length > 0 ? args[0] as string : null; return this;
                case "setType": Type = args.Length > 0 ? args[0] as string : null; return this;
                case "putExtra":
                    if (args.Length >= 2 && args[0] is string key) Extras[key] = args[1];
                    return this;
                case "startActivity":
                    if (args.Length > 0 && args[0] is AndroidJavaObject intent)
                    {
                        StartedIntents.Add(intent);
                        Debug.Log("Android: startActivity " + intent.Describe());
                    }
                    return null;
                default:
                    return ClassName == "android.content.Intent" ? this : null;
            }
        }

        string Describe() => "Intent(action=" + Action + ", type=" + Type + ", extras={" +
            string.Join(", ", Extras.Select(kv => kv.Key + "=" + (kv.Value is AndroidJavaObject o ? o.Describe() : kv.Value))) + "})";

        static string KnownConstant(string field) => field switch
        {
            "ACTION_SEND" => "android.intent.action.SEND",
            "EXTRA_SUBJECT" => "android.intent.extra.SUBJECT",
            "EXTRA_TEXT" => "android.intent.extra.TEXT",
            _ => null
        };

        static T Convert<T>(object v) => v is T t ? t : default;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
