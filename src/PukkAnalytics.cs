using UnityEngine;

// No analytics service is used: each event is logged with its values
public class PukkAnalytics
{
    private GameData _gameData;

    public PukkAnalytics(GameData pGameData)
    {
        _gameData = pGameData;
    }

    public void SendPushNotificationUpdatedEvent(string pToken)
    {
        Debug.Log("Analytics event: push_notification_updated, token: " + pToken);
    }

    public void SendRatedEvent()
    {
        Debug.Log("Analytics event: rated");
    }

    public void ViewAdEvent(RestartManager.CommunicationProduct pProduct)
    {
        Debug.Log("Analytics event: view_ad, product: " + pProduct);
    }
}
