// The game's Facebook sharing helper (init, login, post a link with text and picture).
using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// Facebook sharing, on the share window's object: each step reports through its event.
/// </summary>
public class FaceBookPost : MonoBehaviour
{
    /// <summary>
    /// Outcome of a login or share as passed to OnCallBackPost; CallBackPost picks error when the
    /// result has error text, otherwise cancel when it was cancelled, otherwise success.
    /// </summary>
    public enum TypeCallBackPost
    {
        success,
        cancel,
        error
    }

    /// <summary>
    /// Set in Awake, so it refers to the most recently woken instance.
    /// </summary>
    public static FaceBookPost i;

    public static bool IsInitialized { get { return FB.IsInitialized; } }
    public static bool IsLoggedIn { get { return FB.IsLoggedIn; } }

    /// <summary>
    /// These must be set before CallFBPost; referenceToPicture goes through new Uri, which throws
    /// on null or on a string that is not an absolute URI.
    /// </summary>
    public static string LinkName;
    public static string LinkCaption;
    public static string LinkDescription;
    public static string referenceToPicture;

    // ссылка, которой делимся
    [SerializeField]
    private string link;

    public event Action OnIniteSuccess;
    public event Action OnSuccessLogin;
    public event Action<TypeCallBackPost, string> OnCallBackPost;

    private void Awake()
    {
        i = this;
    }

    public void CallFBInit()
    {
        FB.Init(() =>
        {
            if (FB.IsInitialized && OnIniteSuccess != null)
                OnIniteSuccess();
        });
    }

    public void CallFBLogin()
    {
        // A failed login raises no login event; its result goes through CallBackPost, so
        // OnCallBackPost listeners see it like a post result.
        FB.LogInWithPublishPermissions(new List<string>() { "publish_actions" }, result =>
        {
            if (FB.IsLoggedIn)
            {
                if (OnSuccessLogin != null)
                    OnSuccessLogin();
            }
            else
                CallBackPost(result);
        });
    }

    public void CallFBPost()
    {
        // The serialized link is shared along with the static texts and picture, and the outcome
        // reaches listeners only through CallBackPost.
        FB.FeedShare(string.Empty, new Uri(link), LinkName, LinkCaption, LinkDescription, new Uri(referenceToPicture), string.Empty, CallBackPost);
    }

    private void CallBackPost(IResult result)
    {
        // Error is checked first, so a result that has an error and is also cancelled counts as an
        // error.
        TypeCallBackPost type = !string.IsNullOrEmpty(result.Error) ? TypeCallBackPost.error
            : result.Cancelled ? TypeCallBackPost.cancel : TypeCallBackPost.success;
        if (OnCallBackPost != null)
            OnCallBackPost(type, result.RawResult);
    }
}
