/*
 * Animates a message popup and its background in on Show, and out when the player accepts, closes
 * or presses escape, or when ForceHide is called. Each exit path drops the escape subscription and
 * tweens both parts out, and the canvas is hidden only when the popup tween finishes. Accept
 * raises OnActionButtonClicked, close and escape raise OnCloseButtonClicked, and ForceHide raises
 * neither.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A UI message to the player, player can press close (optional) and read title/message then press Ok (optional).
/// </summary>
public class ServerMessageUI : CanvasUI 
{
    [SerializeField] 
    private Button      _acceptButton;
    [SerializeField] 
    private Button      _closeButton;

    [SerializeField] 
    private MenuTweener _popupUITweener;
    [SerializeField] 
    private MenuTweener _backgroundTweener;

    [HideInInspector]
    public bool         alwaysShow;
    [HideInInspector] 
    public string       serverMessageTitle;

    [HideInInspector]
    public int          serverMessageID = -1;

    public Action       OnCloseButtonClicked;
    public Action       OnActionButtonClicked;

    private void Start()
    {
        _closeButton.onClick.AddListener(HandleCloseButtonClicked);
        _acceptButton.onClick.AddListener(HandleActionButtonClicked);        
    }

    private void HandleActionButtonClicked()
    {
        // Unsubscribing here keeps a later escape press from running the close path and raising
        // the close event as well.
        ApplicationEvents.instance.OnEscapePressed -= HandleEscapePressed;
        _popupUITweener.TweenOut(HandleTweenOutComplete);
        _backgroundTweener.TweenOut();
        
        // Raised right away, before the tweens finish and the canvas is hidden.
        OnActionButtonClicked?.Invoke();
    }

    private void HandleCloseButtonClicked()
    {
        CloseWithNoFurtherAction();
    }

    private void CloseWithNoFurtherAction()
    {
        ApplicationEvents.instance.OnEscapePressed -= HandleEscapePressed;
        _popupUITweener.TweenOut(HandleTweenOutComplete);
        _backgroundTweener.TweenOut();
        
        OnCloseButtonClicked?.Invoke();
    }

    public override void Show()
    {
        ApplicationEvents.instance.OnEscapePressed += HandleEscapePressed;

        base.Show();
        
        _popupUITweener.TweenIn();
        _backgroundTweener.TweenIn();
    }

    private void HandleEscapePressed()
    {
        CloseWithNoFurtherAction();
    }

    public void ForceHide()
    {
        ApplicationEvents.instance.OnEscapePressed -= HandleEscapePressed;
        _popupUITweener.TweenOut(HandleTweenOutComplete);
        _backgroundTweener.TweenOut();
    }
    
    private void HandleTweenOutComplete()
    {
        Hide();
    }
}
