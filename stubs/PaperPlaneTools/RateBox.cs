// Stand-in for the PaperPlaneTools rate dialog: ForceShow prints the dialog and takes the rate choice (no one can press it).
using UnityEngine;

namespace PaperPlaneTools
{
    public class RateBoxConditions
    {
        public int DelayAfterInstallInSeconds;
        public int DelayAfterLaunchInSeconds;
        public int MinCustomEventsCount;
        public int MinSessionCount;
        public bool RequireInternetConnection;
        public int PostponeCooldownInSeconds;
    }

    public class RateBoxTextSettings
    {
        public string Title;
        public string Message;
        public string RateButtonTitle;
        public string PostponeButtonTitle;
    }

    public class RateBoxSettings
    {
        public bool UseIOSReview;
    }

    public class RateBoxStatistics
    {
        public bool DialogIsRated;
    }

    public class RateBox
    {
        private static RateBox _instance;

        private string _storeUrl = "";

        static RateBox()
        {
            EngineHost.OnReset += HandleReset;
        }

        public static RateBox Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new RateBox();
                }
                return _instance;
            }
        }

        public RateBoxConditions Conditions { get; set; } = new RateBoxConditions();
        public RateBoxTextSettings DefaultTextSettings { get; set; } = new RateBoxTextSettings();
        public RateBoxSettings Settings { get; set; } = new RateBoxSettings();
        public RateBoxStatistics Statistics { get; } = new RateBoxStatistics();

        public static string GetStoreUrl(string pAppStoreId, string pPlayMarketBundleId)
        {
            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:
                    return "https://apps.apple.com/app/id" + pAppStoreId;
                case RuntimePlatform.Android:
                    return "https://play.google.com/store/apps/details?id=" + pPlayMarketBundleId;
                default:
                    return "";
            }
        }

        public void Init(string pStoreUrl, RateBoxConditions pConditions)
        {
            _storeUrl = pStoreUrl;
            Conditions = pConditions;
        }

        public void ForceShow()
        {
            // The real dialog is drawn with these texts and waits for a press. Here the texts only
            // go to the log.
            Debug.Log("Rate dialog: " + DefaultTextSettings.Title + " | " + DefaultTextSettings.Message +
                " | [" + DefaultTextSettings.RateButtonTitle + "] [" + DefaultTextSettings.PostponeButtonTitle + "]");
            Statistics.DialogIsRated = true;
            Application.OpenURL(_storeUrl);
        }

        private static void HandleReset()
        {
            _instance = null;
        }
    }
}
