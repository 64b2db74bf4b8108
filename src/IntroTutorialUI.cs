/*
 * Forwards presses of the animated hand button as OnAnimatedHandClicked, attaching the listener in
 * Show and removing it in Hide so presses are forwarded only between those calls.
 */
using System;
using UnityEngine;

public class IntroTutorialUI : CanvasUI 
{
    [SerializeField] 
    private BetterButton _animatedHandButton;

    public Action OnAnimatedHandClicked;

    public override void Show()
    {
        _animatedHandButton.OnButtonDown    += HandleAnimatedHandButtonDown;
        
        base.Show();
    }

    public override void Hide()
    {
        _animatedHandButton.OnButtonDown    -= HandleAnimatedHandButtonDown;
        
        base.Hide();
    }

    private void HandleAnimatedHandButtonDown()
    {
        OnAnimatedHandClicked?.Invoke();
    }
}
