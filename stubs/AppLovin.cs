// Stand-in for the AppLovin SDK: shows nothing, prints what it would show, and sends its events to
// the listener object's onAppLovinEventReceived, as Unity's SendMessage does.
using System;
using UnityEngine;

public static class AppLovin
{
    static string listener;
    static bool initialized, interstitialReady;

    static void Send(string ev)
    {
        GameObject target = listener == null ? null : GameObject.Find(listener);
        if (target != null) target.SendMessage("onAppLovinEventReceived", ev);
    }

    public static void InitializeSdk() { initialized = true; }
    public static void SetUnityAdListener(string gameObjectName) { listener = gameObjectName; }

    public static void PreloadInterstitial()
    {
        // Loading completes within this call; the real SDK loads over the network and reports the
        // event later.
        interstitialReady = initialized;
        Send(initialized ? "LOADEDINTER" : "LOADINTERFAILED");
    }

    public static bool HasPreloadedInterstitial() { return interstitialReady; }

    public static void ShowInterstitial()
    {
        if (!interstitialReady) return;
        interstitialReady = false;
        Console.WriteLine("[AppLovin] interstitial shown");
        Send("DISPLAYEDINTER");
        Send("HIDDENINTER");
    }

    public static void LoadRewardedInterstitial() { Send(initialized ? "LOADEDREWARDED" : "LOADREWARDEDFAILED"); }

    public static void ShowAd() { Console.WriteLine("[AppLovin] banner shown"); }
    public static void ShowAd(float x, float y) { Console.WriteLine("[AppLovin] banner shown"); }

    internal static void Reset() { listener = null; initialized = interstitialReady = false; }
}
