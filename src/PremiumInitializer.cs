/*
 * Opens the premium popup with the inspector-chosen premium type half a second after the scene
 * starts.
 */
using System.Collections;
using UnityEngine;

public class PremiumInitializer : MonoBehaviour
{
    [Header("Assets")]
    [SerializeField]
    private PremiumPopUpUI _premiumPopUpUI = null;

    [SerializeField]
    private PremiumPopUpUI.PremiumType premiumType = PremiumPopUpUI.PremiumType.Levels;

    private IEnumerator Start()
    {
        yield return new WaitForSeconds(0.5f);
        _premiumPopUpUI.Show(premiumType);
    }
}
