/*
 * Shows one block objective as an icon with an "x" count, and animates it in, bounces it on
 * updates and animates it out. When given a Level, the entry listens to that level's objective
 * updates, ignores other block types, and starts the out animation once the count reaches zero.
 * ResetEntry runs at the end of hiding: it raises OnObjectiveComplete, drops the Level
 * subscription and zeroes the scales so the entry can be reused.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Displays an objective for this level. I.E. [Wilson] x 6
/// </summary>
public class ObjectiveEntryUI : MonoBehaviour
{
    [SerializeField] 
    private Image                   _icon;
    [SerializeField] 
    private RectTransform           _iconRectTransform;
    [SerializeField] 
    private Text                    _amountText;
    
    public Action<ObjectiveEntryUI> OnObjectiveComplete;

    private Level                   _level;

    [SerializeField]
    private float scaleTime = 0.2f;

    private Block                   _block;

    public void SetObjective(Block pBlock, int pStartAmount, Level pLevel = null)
    {
        _block = pBlock;
        
        _icon.sprite = pBlock.Icon;
        _amountText.text = "x" + pStartAmount;

        // Both parts start at zero scale, so a reused entry stays invisible until ScaleUp.
        _icon.transform.localScale = Vector3.zero;
        _amountText.transform.localScale = Vector3.zero;
        
        if (pLevel != null)
        {
            _level = pLevel;
            _level.OnObjectiveUpdated += HandleObjectiveUpdated;
        }
    }

    public void ScaleUp()
    {
        LeanTween.scale(_icon.gameObject, Vector3.one, 0.15f).setEase(LeanTweenType.easeOutBack);
        LeanTween.scale(_amountText.gameObject, Vector3.one, 0.1f).setDelay(0.1f);
    }

    /// <summary>
    /// pSnap skips the animation and resets at once; otherwise the icon grows to 1.5 while fading
    /// out, and the reset runs when the text tween completes.
    /// </summary>
    public void Hide(bool pSnap = false)
    {
        if (pSnap)
        {
            ResetEntry();
        }
        else
        {
            LeanTween.scale(_icon.gameObject, Vector3.one * 1.5f, scaleTime);
            LeanTween.alpha(_iconRectTransform, 0.0f, scaleTime);
            LeanTween.scale(_amountText.gameObject, Vector3.zero, scaleTime).setOnComplete(ResetEntry);
        }
    }

    private void ResetEntry()
    {
        OnObjectiveComplete?.Invoke(this);
        
        if (_level != null)
        {
            _level.OnObjectiveUpdated -= HandleObjectiveUpdated;
        }

        _level = null;
        _icon.transform.localScale = Vector3.zero;
        _amountText.transform.localScale = Vector3.zero;

        // Restores the alpha that the fade-out tween brought to zero.
        var tempColor = _icon.color;
        tempColor.a = 1;
        _icon.color = tempColor;
    }

    private void HandleObjectiveUpdated(BlockObjectiveType pBlockObjectiveType, int pNewValue)
    {
        if (_block.BlockObjectiveType == pBlockObjectiveType)
        {
            SetAmount(pNewValue);
        }
    }
    
    private void SetAmount(int pAmount)
    {
        // A count of zero or less ends the objective; for example, an update to 0 hides the entry,
        // while an update to 3 shows "x3" and bounces.
        if (pAmount <= 0)
        {
            Hide();
        }
        else
        {
            _amountText.text = "x" + pAmount;
            BounceIcon();
        }
    }
    
    private void BounceIcon()
    {
        // Cancelling first keeps overlapping bounces from stacking; the icon then grows to 1.4 and
        // returns once.
        LeanTween.cancel(_icon.gameObject);
        _icon.transform.localScale = Vector3.one;
        
        LeanTween.scale(_icon.gameObject, Vector3.one * 1.4f, 0.08f).setLoopPingPong(1);
    }
}
