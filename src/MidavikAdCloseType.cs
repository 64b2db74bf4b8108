/// <summary>
/// Lists four close outcomes: a plain close, or opening premium, push notifications or rating.
/// </summary>
public enum MidavikAdCloseType
{
    Close,
    OpenPremium,
    OpenPushNotifications,
    RateApp
}
