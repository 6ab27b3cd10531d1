// Stand-in for the Facebook SDK (namespace Facebook.Unity): initialises, logs the user in and takes a feed post, writing each to the log.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
    }
    public interface ILoginResult : IResult { }
    public interface IShareResult : IResult { string PostId { get; } }

    public static class FB
    {
        static int posts;

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get; private set; }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            // Initialises at once and ignores onHideUnity and authResponse, unlike the SDK, whose
            // initialisation completes asynchronously.
            IsInitialized = true;
            Debug.Log("Facebook: initialised");
            onInitComplete?.Invoke();
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            if (!IsInitialized) throw new InvalidOperationException("Facebook object is not yet loaded. Did you call FB.Init()?");
            // Logs in at once with no login dialog, and the result passed back is never an error
            // or a cancellation.
            IsLoggedIn = true;
            Debug.Log("Facebook: logged in with " + string.Join(", ", permissions ?? new string[0]));
            callback?.Invoke(new Result("{\"access_token\":\"token\"}"));
        }

        public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "",
            string linkDescription = "", Uri picture = null, string mediaSource = "", FacebookDelegate<IShareResult> callback = null)
        {
            if (!IsLoggedIn) throw new InvalidOperationException("Facebook: FeedShare while not logged in");
            string id = "post_" + ++posts;
            Debug.Log("Facebook: post taken (" + id + "): link=" + link + ", name=" + linkName + ", caption=" + linkCaption +
                ", description=" + linkDescription + ", picture=" + picture);
            callback?.Invoke(new Result("{\"id\":\"" + id + "\"}") { PostId = id });
        }

        class Result : ILoginResult, IShareResult
        {
            public Result(string raw) { RawResult = raw; }
            public string Error => null;
            public bool Cancelled => false;
            public string RawResult { get; }
            public string PostId { get; set; }
        }
    }
}
