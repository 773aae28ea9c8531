/*
 * Persistent singleton for social features: opens the platform leaderboard UI and shares the game
 * through an Android share sheet built from the inspector strings.
 */
using UnityEngine;
using UnityEngine.UI;

public class SocialManager : MonoBehaviour
{

    public static SocialManager instance;

    public string leaderboardID = "";

    public string gameTitle;
    public string androidStoreLink;
    public string iosStoreLink;
    public string shareMessage;
    public string sharePicture;

    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
        // The count includes this object, so a copy arriving with a later scene destroys itself
        // and the first instance stays.
        if ( FindObjectsOfType < SocialManager>().Length > 1)
        {
            Destroy(this.gameObject);
        }
        else
        {
            if (!instance)
            {
                instance = this;
            }
        }
    }

    public void ShowLeaderboard()
    {
        Social.ShowLeaderboardUI();
    }


    void Start()
    {
        
    }

    void Update()
    {
        
    }

    /// <summary>
    /// Builds an ACTION_SEND intent with plain text, gameTitle as subject and shareMessage plus a
    /// space and the Android store link as body, then starts it from the current Unity activity;
    /// the setters are called as returning objects because Intent's set and put methods return the
    /// Intent.
    /// </summary>
    public void ShareLink()
    {
        string link = androidStoreLink;
        using (AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent"))
        {
            using (AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent"))
            {
                intent.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
                intent.Call<AndroidJavaObject>("setType", "text/plain");
                intent.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), gameTitle);
                intent.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareMessage + " " + link);
                using (AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject jo = player.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        jo.Call("startActivity", intent);
                    }
                }
            }
        }
    }
}
