/*
 * Push notification test panel. The init button subscribes to Firebase Messaging token delivery,
 * and each received token is written to the log. The other two buttons only log a message.
 */
using Firebase.Messaging;
using UnityEngine;
using UnityEngine.UI;

public class PushNotificationTester : MonoBehaviour
{
    [SerializeField]
    private Button _requestButton;

    [SerializeField]
    private Button _initButton;

    [SerializeField]
    private Button _storeOnServerButton;

    void Start()
    {
        _requestButton.onClick.AddListener(HandleRequestClicked);
        _initButton.onClick.AddListener(HandleInitClicked);
        _storeOnServerButton.onClick.AddListener(HandleStoreClicked);
    }

    private void HandleStoreClicked()
    {
        Debug.Log("Not implemented");
    }

    private void HandleInitClicked()
    {
        FirebaseMessaging.TokenReceived += HandleTokenReceived;
    }

    /// <summary>
    /// Runs on Firebase's token event, with the registration token in pTokenArgs.
    /// </summary>
    private void HandleTokenReceived(object sender, TokenReceivedEventArgs pTokenArgs)
    {
        Debug.Log("Received token: " + pTokenArgs.Token);
    }

    private void HandleRequestClicked()
    {
        Debug.Log("Not implemented");
    }
}
