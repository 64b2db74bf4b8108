/*
 * Presents a batch of level objectives: after a short delay it tweens in a background, fills a
 * parent with pooled entries, holds them for a set time, then tweens out and returns the entries
 * to the pool. Show first snaps away any batch still on screen, so only one batch is live at a
 * time. The optional completion handler runs after the animated hide finishes, and a snap hide
 * discards it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Displays a list of new objectives.
/// Uses a pool to get ObjectiveEntries.
/// </summary>
public class ObjectivesAnimator : MonoBehaviour
{
    [SerializeField]
    private float                   _allObjectivesVisibleDuration = 2f;

    [SerializeField] 
    private MenuTweener             _backgroundTweener;
    [SerializeField] 
    private SimpleObjectPool        _pool;
    [SerializeField] 
    private Blocks                  _blocks;
    [SerializeField] 
    private Transform               _objectiveParent;

    private Action                  _completionHandler;
    
    public Action                   OnHideNewObjectives;

    private List<ObjectiveEntryUI>  _uiEntries;
    private List<Objective>         _currentObjectives;

    internal void Show(List<Objective> pObjectives, Action pOnCompleteHandler = null)
    {
        Hide(true);
        _currentObjectives  = pObjectives;
        _uiEntries          = new List<ObjectiveEntryUI>();
        
        StartCoroutine(AnimateObjectives());

        // Hide(true) has already cleared the previous handler, so passing null leaves no handler
        // set.
        if (pOnCompleteHandler != null)
        {
            _completionHandler = pOnCompleteHandler;
        }
    }

    private IEnumerator AnimateObjectives()
    {
        if (_currentObjectives == null)
        {
            yield break;
        }

        yield return new WaitForSeconds(0.5f);
        
        _backgroundTweener.TweenIn();

        // Raised as the new objectives start to appear, after the background begins tweening in.
        OnHideNewObjectives?.Invoke();
        
        foreach (var objective in _currentObjectives)
        {
            var entry           = _pool.GetObject();
            var uiEntry         = entry.GetComponent<ObjectiveEntryUI>();
            var entryTransform  = entry.transform;
            entryTransform.SetParent(_objectiveParent);
            entryTransform.localScale = Vector3.one;
            _uiEntries.Add(uiEntry);

            var block           = _blocks.GetBlock(objective.BlockObjectiveType);
            
            // No Level is passed, so these entries show fixed counts and do not follow objective
            // updates; the pool reclaims them when this animator hides.
            uiEntry.SetObjective(block, objective.Amount);
            uiEntry.ScaleUp();
        }
        
        yield return new WaitForSeconds(_allObjectivesVisibleDuration);
        
        Hide();
    }
    
    /// <summary>
    /// A snap hide stops the running sequence, drops the completion handler and returns entries
    /// immediately; otherwise the background tweens out, and HandleHideComplete does the cleanup
    /// and then calls the handler.
    /// </summary>
    public void Hide(bool pSnap = false)
    {
        if (pSnap)
        {
            StopAllCoroutines();
            _completionHandler = null;
            _backgroundTweener.SnapOut();
            
            if (_uiEntries != null)
            {
                foreach (var entry in _uiEntries)
                {
                    _pool.ReturnObject(entry.gameObject);
                }
                
                _uiEntries.Clear();
                _uiEntries = null;
            }
            
            if (_currentObjectives != null)
            {
                _currentObjectives = null;
            }
        }
        else
        {
            _backgroundTweener.TweenOut(HandleHideComplete);
        }
    }

    private void HandleHideComplete()
    {
        if (_uiEntries != null)
        {
            foreach (var entry in _uiEntries)
            {
                _pool.ReturnObject(entry.gameObject);
            }
            
            _uiEntries.Clear();
            _uiEntries = null;
        }
        
        if (_currentObjectives != null)
        {
            _currentObjectives = null;
        }
        
        _completionHandler?.Invoke();
    }
}
