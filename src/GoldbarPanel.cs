using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills the goldbar from the bank towards the price of the gold level,
/// and shows the loot button once the bar holds the price.
/// </summary>
public class GoldbarPanel : MonoBehaviour
{
    [SerializeField]
    private GoldbarLootConfig   _goldbarLootConfig;
    [SerializeField]
    private Text                _goldbarText;
    [SerializeField]
    private Button              _lootButton;
    [SerializeField]
    private float               _fillDuration = 1.5f;

    public Action               OnLootButtonClicked;
    public Action<float>        OnCountdown;

    // What fills the bar up to the price, within what the bank holds.
    public static int GetWithdrawAmount(int pPrice, int pBankCoins, int pGoldbarCoins)
    {
        return Mathf.Clamp(pPrice - pGoldbarCoins, 0, pBankCoins);
    }

    private void Start()
    {
        _lootButton.onClick.AddListener(HandleLootButtonClicked);
    }

    // Returns what the bar takes from the bank.
    public int Show(int pGoldbarCoins, int pGoldLevel, int pBankCoins, bool pHasEnoughItems)
    {
        var price = _goldbarLootConfig.GetPrice(pGoldLevel);
        var withdrawAmount = GetWithdrawAmount(price, pBankCoins, pGoldbarCoins);

        _lootButton.gameObject.SetActive(false);
        StopAllCoroutines();
        StartCoroutine(FillGoldbar(pGoldbarCoins, pGoldbarCoins + withdrawAmount, price, pHasEnoughItems));
        return withdrawAmount;
    }

    private IEnumerator FillGoldbar(int pFromCoins, int pToCoins, int pPrice, bool pHasEnoughItems)
    {
        OnCountdown?.Invoke(_fillDuration);

        var time = 0f;
        while (time < _fillDuration)
        {
            SetGoldbarText(Mathf.RoundToInt(Mathf.Lerp(pFromCoins, pToCoins, time / _fillDuration)), pPrice);
            yield return null;
            time += Time.deltaTime;
        }

        SetGoldbarText(pToCoins, pPrice);

        if (pToCoins >= pPrice && pHasEnoughItems)
        {
            _lootButton.gameObject.SetActive(true);
        }
    }

    private void SetGoldbarText(int pCoins, int pPrice)
    {
        _goldbarText.text = pCoins + "/" + pPrice;
    }

    private void HandleLootButtonClicked()
    {
        OnLootButtonClicked?.Invoke();
    }
}
