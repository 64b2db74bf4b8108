// Stand-in for the ad service: no ad network, so a video plays (or fails offline) on a later frame; the banner is only logged.
using System;
using System.Collections;
using UnityEngine;

public class AdProvider : MonoBehaviour
{
    public static AdProvider instance;

    public Action OnVideoAdClosed;
    public Action OnExtAdFailed;

    private void Awake()
    {
        instance = this;
    }

    public void ShowVideoScreen()
    {
        StartCoroutine(PlayVideo("video ad"));
    }

    public void ShowRewardedVideoScreen()
    {
        StartCoroutine(PlayVideo("rewarded video ad"));
    }

    public void ShowBannerAdBottom()
    {
        Debug.Log("Banner ad shown at the bottom");
    }

    public void HideBannerAd()
    {
        Debug.Log("Banner ad hidden");
    }

    private IEnumerator PlayVideo(string pKind)
    {
        yield return null;
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("No connection: " + pKind + " failed");
            OnExtAdFailed?.Invoke();
        }
        else
        {
            Debug.Log("Played " + pKind);
            OnVideoAdClosed?.Invoke();
        }
    }
}
