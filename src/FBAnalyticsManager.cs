/*
 * Sends Facebook app events and times rounds. Every Send method builds a one-entry parameter
 * dictionary and passes it to LogAnalyticEvent, which drops the event with an error log until the
 * Facebook SDK reports it is initialized. roundTime grows in Update while startTimer is set; Play
 * and Try Again start it, EndGameResetBoolean and exit to menu stop it, and SendAnalyticRoundTime
 * reports the total and resets it to zero.
 */
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;

public class FBAnalyticsManager : MonoBehaviour
{

    public static FBAnalyticsManager Link;

    private float roundTime = 0f;
    public bool startTimer;
    public bool endGame;
    private bool clickPlay;

    private void Awake()
    {
        // Each instance's Awake overwrites Link, so the latest one wins.
        Link = this;
        // Initialization finishes later, so events sent before FB.IsInitialized turns true are not
        // logged to Facebook.
        FB.Init();
    }

    // Use this for initialization
    void Start()
    {
        startTimer = false;
        clickPlay = false;
        endGame = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (startTimer)
        {
            roundTime += Time.deltaTime;
        }
    }

    public void EndGameResetBoolean()
    {
        // Stopping keeps roundTime; only SendAnalyticRoundTime resets it, so a later start adds to
        // the old total.
        startTimer = false;
        endGame = true;
    }

    public void LogAnalyticEvent(string eventName, Dictionary<string, object> eventParams)
    {
        // FB
        if (FB.IsInitialized)
        {
            // No value to sum is passed; the data goes only in the parameters.
            FB.LogAppEvent(eventName, null, eventParams);
        }
        else
        {
            Debug.LogError("[FB] Event " + eventName + " not sended [FB not initialized]");
        }
    }

    public void SendAnalitycClickFB()
    {
        Dictionary<string, object> EventParameters = new Dictionary<string, object>();
        EventParameters.Add("Click", 1);

        LogAnalyticEvent("ClickFB", EventParameters);
    }

    public void SendAnalitycClickRemoveAds()
    {
        Dictionary<string, object> EventParameters = new Dictionary<string, object>();
        EventParameters.Add("Click", 1);

        LogAnalyticEvent("ClickRemoveAds", EventParameters);
    }

    public void SendAnalitycClickConfirmRemoveAds()
    {
        Dictionary<string, object> EventParameters = new Dictionary<string, object>();
        EventParameters.Add("Click", 1);

        LogAnalyticEvent("ClickConfirmRemoveAds", EventParameters);
    }

    public void SendAnalitycImproveHealth()
    {
        Dictionary<string, object> EventParameters = new Dictionary<string, object>();
        EventParameters.Add("Click", 1);

        LogAnalyticEvent("ClickImproveHealth", EventParameters);
    }

    public void SendAnalitycImproveDamage()
    {
        Dictionary<string, object> EventParameters = new Dictionary<string, object>();
        EventParameters.Add("Click", 1);

        LogAnalyticEvent("ClickImproveDamage", EventParameters);
    }

    public void SendAnalitycImproveSpeed()
    {
        Dictionary<string, object> EventParameters = new Dictionary<string, object>();
        EventParameters.Add("Click", 1);

        LogAnalyticEvent("ClickImproveSpeed", EventParameters);
    }

    public void SendAnalitycClickPlay()
    {
        clickPlay = true;
        startTimer = true;
        Dictionary<string, object> EventParameters = new Dictionary<string, object>();
        EventParameters.Add("Click", 1);

        LogAnalyticEvent("ClickPlay", EventParameters);
        // A Play click logs both ClickPlay and ClickPlayAndTryAgain, and Try Again does the same
        // with its own event.
        SendAnalitycPlayAndTryAgain();
    }

    public void SendAnalitycClickTryAgain()
    {
        Dictionary<string, object> EventParameters = new Dictionary<string, object>();
        EventParameters.Add("Click", 1);

        LogAnalyticEvent("ClickTryAgain", EventParameters);
        SendAnalitycPlayAndTryAgain();
        startTimer = true;
    }

    public void SendAnalitycClickDontTryAgain()
    {
        Dictionary<string, object> EventParameters = new Dictionary<string, object>();
        EventParameters.Add("Click", 1);

        LogAnalyticEvent("ClickDontTryAgain", EventParameters);
    }

    void SendAnalitycPlayAndTryAgain()
    {
        Dictionary<string, object> EventParameters = new Dictionary<string, object>();
        EventParameters.Add("Click", 1);

        LogAnalyticEvent("ClickPlayAndTryAgain", EventParameters);
    }
    public void SendAnalitycExitToMenu()
    {
        Dictionary<string, object> EventParameters = new Dictionary<string, object>();
        EventParameters.Add("Click", 1);

        LogAnalyticEvent("ClickExitToMenu", EventParameters);
        EndGameResetBoolean();
    }

    void SendAnalyticAverageRound()
    {

        Dictionary<string, object> EventParameters = new Dictionary<string, object>();
        EventParameters.Add("Time", roundTime);

        LogAnalyticEvent("AverageRoundTime", EventParameters);
        Debug.Log(roundTime);
    }

    public void SendAnalyticRoundTime(string name)
    {
        // The same total is sent twice: a round of 42.5 seconds logs AverageRoundTime and the
        // named event, each with Time 42.5, then roundTime returns to 0.
        SendAnalyticAverageRound();

        Dictionary<string, object> EventParameters = new Dictionary<string, object>();
        EventParameters.Add("Time", roundTime);

        LogAnalyticEvent(name, EventParameters);
        Debug.Log(name);
        endGame = false;
        roundTime = 0;
    }
}
