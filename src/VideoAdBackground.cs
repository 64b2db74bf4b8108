/*
 * Backdrop object that destroys itself when AdProvider reports a video ad closed or an ad failed.
 * OnDestroy unsubscribes, so the provider no longer calls a destroyed object.
 */
using UnityEngine;

public class VideoAdBackground : MonoBehaviour {
    // Use this for initialization
    void Awake() {
        AdProvider.instance.OnVideoAdClosed += HandleVideoAdClosed;
        AdProvider.instance.OnExtAdFailed += HandleExtAdFailed;
    }

    private void HandleExtAdFailed() {
        Debug.LogError("Video ad background handling failed ad");
        // A failure is treated like a normal close, so the backdrop is removed either way.
        HandleVideoAdClosed();
    }

    private void HandleVideoAdClosed() {
        Destroy(this.gameObject);
    }

    private void OnDestroy() {
        AdProvider.instance.OnVideoAdClosed -= HandleVideoAdClosed;
        AdProvider.instance.OnExtAdFailed -= HandleExtAdFailed;
    }
}
