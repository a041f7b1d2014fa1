using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;

using UnityEngine.UI;

public class GPGS : MonoBehaviour
{
    private const float FontSizeMult = 0.05f;

    // Whether there is an auth operation in progress
    private bool mWaitingForAuth;

    public Text mStatusText;

    private string LeaderBID;

    void Awake()
    {
        LeaderBID = "YOUR_LEADERBOARD_ID";

        PlayGamesPlatform.Activate();

        // Automatic sign-in is attempted only on the first three launches; afterwards it needs a
        // button press.
        if (PlayerPrefs.GetInt("GPS") < 3)
        {
            PlayerPrefs.SetInt("GPS", PlayerPrefs.GetInt("GPS") + 1);
            StartAuth(false);
        }
    }

    public void LoginGPG()
    {
        if (!Social.localUser.authenticated)
        {
            StartAuth(true);
        }
    }

    public void ShowLeaderB()
    {
        OnMouseDown();
    }

    void Start()
    {
    }

    public void OnMouseDown()
    {
        if (Social.localUser.authenticated)
        {
            // The stored win count is submitted each time the leaderboard is opened.
            PlayGamesPlatform.Instance.ShowLeaderboardUI(LeaderBID);
            SubmitScore(PlayerPrefs.GetInt("Twn"));
        }
        else
        {
            StartAuth(true);
        }
    }

    public void SubmitScore(int Score)
    {
        if (Social.localUser.authenticated)
        {
            // The report result is ignored, so a failed submission is only retried on the next
            // open or sign-in.
            Social.ReportScore(Score, LeaderBID, success =>
            {

            });
        }
    }

    //Authintication

    void StartAuth(bool clicked)
    {
        if (mWaitingForAuth)
        {
            // this means the user clicked the loin button multiple times, so
            // multiple auth requests have been queued up (the callback is
            // invoked once for each call). We don't want that, so we ignore
            // subsequent calls until we get the callback.
            return;
        }

        if (!Social.localUser.authenticated)
        {
            // start the asynchronous authentication process; the appropriate callback
            // will be invoked when the user's authenticated or authentication fails
            mWaitingForAuth = true;
            Social.localUser.Authenticate((bool success) =>
            {
                mWaitingForAuth = false;
                if (success)
                {
                    // A successful sign-in always submits wins, but opens the leaderboard only
                    // when the user started it by tapping.
                    SubmitScore(PlayerPrefs.GetInt("Twn"));
                    if (clicked)
                    {
                        PlayGamesPlatform.Instance.ShowLeaderboardUI(LeaderBID);
                    }
                }
                else
                {

                }
            });
        }
    }

    

}
