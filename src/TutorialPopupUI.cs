/*
 * Shows a tutorial popup that closes on escape, the OK button or the understand button; each of
 * these first drops the escape subscription and then tweens the popup out. When that tween
 * finishes, the canvas is hidden and OnEndTutPopState is raised. Init must run once before the
 * buttons work.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Displays popup tutorial messages on "tutorial" UI panel for first move and after completing/failing first level.
/// </summary>
public class TutorialPopupUI : CanvasUI 
{
    [Header("Button bar")]
    [SerializeField] 
    private Button                              _understandButton;
    [SerializeField] 
    private Button                              _okButton;

    [Header("Tweens")] 
    [SerializeField] 
    private MenuTweener                         _tutPopUITweener;
    
    public System.Action                        OnUnderstandButtonClicked;
    public System.Action                        OnEndTutPopState;

    internal void Init()
    {
        _okButton.onClick.AddListener(HandleOkButtonClicked);
        _understandButton.onClick.AddListener(HandleUnderstandButtonClicked);
    }

    public override void Show()
    {
        // Subscribed on each Show and removed by every exit, so repeated Show calls after closing
        // do not stack handlers.
        ApplicationEvents.instance.OnEscapePressed += HandleEscapePressed;
        base.Show();
        
        _tutPopUITweener.TweenIn();
    }

    private void HandleEscapePressed()
    {
        ApplicationEvents.instance.OnEscapePressed -= HandleEscapePressed;
        
        _tutPopUITweener.TweenOut(HandleTweenOutComplete);
    }

    private void HandleUnderstandButtonClicked()
    {
        ApplicationEvents.instance.OnEscapePressed -= HandleEscapePressed;
        // Only this exit raises OnUnderstandButtonClicked, and it does so before the tween starts.
        OnUnderstandButtonClicked?.Invoke();
        
        _tutPopUITweener.TweenOut(HandleTweenOutComplete);
    }

    private void HandleOkButtonClicked()
    {
        ApplicationEvents.instance.OnEscapePressed -= HandleEscapePressed;
        _tutPopUITweener.TweenOut(HandleTweenOutComplete);
    }

    // Call back event for the tutorial to see when to move onto next tut state. 
    private void HandleTweenOutComplete()
    {
        Hide();
        
        OnEndTutPopState();
    }
}
