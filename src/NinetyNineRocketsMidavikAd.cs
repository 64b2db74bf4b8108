/*
 * Ad variant with an extra button that opens the link set for the running platform. On other
 * platforms, including the editor, it only logs a message. Opening the link does not close the ad.
 */
using UnityEngine;
using UnityEngine.UI;

public class NinetyNineRocketsMidavikAd : MidavikAd
{
    [SerializeField] private Button _openLinkButton;

    [SerializeField]
    private string _IOSLink = "https://appstore.example/app/id000000000";
    [SerializeField]
    private string _androidLink = "https://playstore.example/store/apps/details?id=com.example.app";
    

    private void Awake()
    {
        
        // Wired in Awake, before the base class's Start wires the close and OK buttons.
        _openLinkButton.onClick.AddListener(HandleOpenButtonClicked);
    }


    private void HandleOpenButtonClicked()
    {
        
        // Each branch returns, so at most one link opens per click.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Application.OpenURL(this._IOSLink);
            return;
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            Application.OpenURL(this._androidLink);
            return;
        }
        
        Debug.Log("Unsupported platform");
    }
}
