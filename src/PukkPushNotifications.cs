/*
 * Stores the Firebase messaging token in ApplicationData and reports it to analytics. If the user
 * was already prompted, or on Android, a one-shot TokenReceived handler is attached at
 * construction. ShowIOSPrompt records that the prompt was shown and then listens for a token and
 * for the app resuming from pause. OnComplete fires when a token arrives, when the app resumes, or
 * at once if the user was already prompted.
 */
using Firebase.Messaging;
using System;
using UnityEngine;

public class PukkPushNotifications
{
    public Action OnComplete;

    private GameData _gameData;
    private PukkAnalytics _analytics;

    public PukkPushNotifications(GameData pGameData, PukkAnalytics pAnalytics)
    {
        _gameData = pGameData;
        _analytics = pAnalytics;
        // On other platforms with no prior prompt, no token listener is attached here;
        // ShowIOSPrompt adds one later.
        if (_gameData.ApplicationData.HasBeenPromptedWithPushNotifications() || Application.platform == RuntimePlatform.Android)
        {
            FirebaseMessaging.TokenReceived += HandleTokenReceivedOnInit;
        }
    }

    private void HandleTokenReceivedOnInit(object sender, TokenReceivedEventArgs pTokenArgs)
    {
        // Unsubscribing first means only the first token received is stored through this handler.
        FirebaseMessaging.TokenReceived -= HandleTokenReceivedOnInit;
        _gameData.ApplicationData.StorePushNotificationToken(pTokenArgs.Token);
        _analytics.SendPushNotificationUpdatedEvent(pTokenArgs.Token);
    }

    internal void ShowIOSPrompt()
    {
        if (_gameData.ApplicationData.HasBeenPromptedWithPushNotifications())
        {
            UnityEngine.Debug.LogError("Already been prompted");
            if (OnComplete != null)
            {
                OnComplete();
            }
            return;
        }

        // This is recorded before any result arrives, so a second call takes the early-return path
        // above.
        _gameData.ApplicationData.StorePushNotificationsPrompted();
        ApplicationEvents.instance.OnPaused += HandlePaused;
        FirebaseMessaging.TokenReceived += HandleTokenReceivedIOS;
    }

    private void HandleTokenReceivedIOS(object sender, TokenReceivedEventArgs pTokenArgs)
    {

        _gameData.ApplicationData.StorePushNotificationToken(pTokenArgs.Token);
        if (OnComplete != null)
        {
            OnComplete();
        }
        // Detaches both the token and the pause listeners, so a later resume does not raise
        // OnComplete again through HandlePaused.
        FirebaseMessaging.TokenReceived -= HandleTokenReceivedIOS;
        ApplicationEvents.instance.OnPaused -= HandlePaused;

        //send analytics event
        _analytics.SendPushNotificationUpdatedEvent(pTokenArgs.Token);
    }

    private void HandlePaused(bool pPaused)
    {
        // Resuming (pPaused false) ends the wait even if no token has arrived.
        if (!pPaused)
        {
            ApplicationEvents.instance.OnPaused -= HandlePaused;
            if (OnComplete != null)
            {
                OnComplete();
            }
        }
    }
}
