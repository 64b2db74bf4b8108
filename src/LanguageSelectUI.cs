/*
 * A panel that shows and hides itself by activating its object. The back button hides the panel
 * before raising OnBackClicked, so listeners run with the panel already inactive.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LanguageSelectUI : MonoBehaviour
{
    [SerializeField]
    private Button  _backButton;

    public Action   OnBackClicked;

    private void Start()
    {
        _backButton.onClick.AddListener(HandleBackButtonClicked);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void HandleBackButtonClicked()
    {
        Hide();
        OnBackClicked?.Invoke();
    }
}
