// The game's Facebook sharing helper (init, login, post a link with text and picture).
using System;
using UnityEngine;

/// <summary>
/// Facebook sharing, on the share window's object. Only the members its callers compile against
/// so far: nothing is initialised, logged in or posted yet.
/// </summary>
public class FaceBookPost : MonoBehaviour
{
    public enum TypeCallBackPost
    {
        success,
        cancel,
        error
    }

    public static FaceBookPost i;

    public static bool IsInitialized;
    public static bool IsLoggedIn;

    public static string LinkName;
    public static string LinkCaption;
    public static string LinkDescription;
    public static string referenceToPicture;

    public event Action OnIniteSuccess;
    public event Action OnSuccessLogin;
    public event Action<TypeCallBackPost, string> OnCallBackPost;

    private void Awake()
    {
        i = this;
    }

    public void CallFBInit()
    {
    }

    public void CallFBLogin()
    {
    }

    public void CallFBPost()
    {
    }
}
