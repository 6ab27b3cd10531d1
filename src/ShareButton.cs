/*
 * Opens Android's share sheet from Unity. It makes JNI calls that build an ACTION_SEND Intent
 * carrying the subject and text, then launches it from Unity's current activity. AndroidJavaClass
 * works only in an Android player.
 */
using UnityEngine;

public class ShareButton : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
    

    public static void Share(string body)
    {
        // Shares with an empty subject.
        Share(string.Empty,body);
    }

    public static void Share(string subject, string body)
    {
        AndroidJavaClass intentClass =
            new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject =
            new AndroidJavaObject("android.content.Intent");

        intentObject.Call<AndroidJavaObject>(
            "setAction", intentClass.GetStatic<string>("ACTION_SEND"));

        intentObject.Call<AndroidJavaObject>(
            "putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
        intentObject.Call<AndroidJavaObject>(
            "putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), body);

        // The wildcard MIME type lets any app that accepts sends show up as a target.
        intentObject.Call<AndroidJavaObject>("setType", "*/*");

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

          // The intent starts from the running Unity activity, so the share sheet opens over the
          // game.
          currentActivity.Call(
            "startActivity", intentObject);
    }
}
