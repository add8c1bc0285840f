// Ad service stand-in for the Vungle SDK: no ad is shown; an ad is ready once initialised and playing it answers
// "completed" unless a test set otherwise.
using System;
using UnityEngine;

public static class Vungle
{
    internal static bool Ready = true;
    internal static bool Completed = true;

    private static bool isInitialized;

    public static void Init(string appId) => isInitialized = true;

    public static bool IsAdReady(string placementId) => isInitialized && Ready;

    public static void PlayAd(string placementId, Action<bool> onFinish)
    {
        Debug.Log($"Vungle: {placementId} ad played, {(Completed ? "completed" : "closed early")}");
        onFinish(Completed);
    }
}
