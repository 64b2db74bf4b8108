/*
 * Ad that fills its text with one randomly chosen localized message, picked once in Awake.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class FeelGoodMidavikAd : MidavikAd
{
    [SerializeField] private Text _text;
    private string _localizationPrefix = "ad.feelgood.message.";
    private int messageVariants = 30;

    private void Awake()
    {
        // The int overload of Random.Range excludes its upper bound, so this gives 1 to 30. For
        // example, 7 produces the key "ad.feelgood.message.7".
        int randomVariant = Random.Range(1, messageVariants + 1);
        //get localized string
        string localizedText = ScriptLocalization.Get(_localizationPrefix + randomVariant);
        _text.text = localizedText;
    }
}
