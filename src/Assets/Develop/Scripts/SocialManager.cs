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

    public void ShareLink()
    {
        string link = androidStoreLink;
    }
}
