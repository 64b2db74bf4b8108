/// <summary>
/// Reads and writes player settings in PlayerPrefsElite under fixed keys. These cover the payment
/// model, the premium flag that overrides it, the push prompt flag and token, a seen-ads count, and
/// the music and sfx switches. It holds no state itself, so every call works on the stored values.
/// </summary>
public class ApplicationData
{
    private const string KEY_PAYMENT_MODEL = "payment_model";
    private const string KEY_PREMIUM_UNLOCKED = "premium_unlocked";
    private const string KEY_PUSH_PROMPTED = "push_prompted";
    private const string KEY_PUSH_TOKEN = "push_token";
    private const string KEY_SEEN_ADS = "seen_ads";
    private const string KEY_MUSIC = "music";
    private const string KEY_SFX = "sfx";

    public PaymentModel GetPaymentModel()
    {
        // Premium while unlocked, else Free (0) or Ads as set
        if (PlayerPrefsElite.GetBoolean(KEY_PREMIUM_UNLOCKED))
        {
            return PaymentModel.Premium;
        }
        return (PaymentModel)PlayerPrefsElite.GetInt(KEY_PAYMENT_MODEL);
    }

    public void SetPaymentModel(PaymentModel pModel)
    {
        // Premium is kept only as the flag and leaves payment_model untouched. Any other model
        // clears the flag and is stored, so after SetPaymentModel(Ads), GetPaymentModel returns
        // Ads.
        PlayerPrefsElite.SetBoolean(KEY_PREMIUM_UNLOCKED, pModel == PaymentModel.Premium);
        if (pModel != PaymentModel.Premium)
        {
            PlayerPrefsElite.SetInt(KEY_PAYMENT_MODEL, (int)pModel);
        }
    }

    public bool HasBeenPromptedWithPushNotifications()
    {
        return PlayerPrefsElite.GetBoolean(KEY_PUSH_PROMPTED);
    }

    public void StorePushNotificationsPrompted()
    {
        PlayerPrefsElite.SetBoolean(KEY_PUSH_PROMPTED, true);
    }

    public void StorePushNotificationToken(string pToken)
    {
        PlayerPrefsElite.SetString(KEY_PUSH_TOKEN, pToken);
    }

    public int GetNumberOfSeenAds()
    {
        return PlayerPrefsElite.GetInt(KEY_SEEN_ADS);
    }

    public void IncrementSeenAds()
    {
        // Read, add one, write back: a stored 4 becomes 5.
        PlayerPrefsElite.SetInt(KEY_SEEN_ADS, GetNumberOfSeenAds() + 1);
    }

    public bool GetMusic()
    {
        // A key never written counts as on, so music starts enabled until SetMusic(false) is
        // called.
        return !PlayerPrefsElite.HasKey(KEY_MUSIC) || PlayerPrefsElite.GetBoolean(KEY_MUSIC);
    }

    public void SetMusic(bool pOn)
    {
        PlayerPrefsElite.SetBoolean(KEY_MUSIC, pOn);
    }

    public bool GetSfx()
    {
        return !PlayerPrefsElite.HasKey(KEY_SFX) || PlayerPrefsElite.GetBoolean(KEY_SFX);
    }

    public void SetSfx(bool pOn)
    {
        PlayerPrefsElite.SetBoolean(KEY_SFX, pOn);
    }
}
