/*
 * Reveals a string one character at a time on the attached Text, waiting _letterDelay after each
 * character, and calls an optional handler when the last wait ends. Starting new text stops any
 * typing still in progress; Clear stops it and empties the text without calling the handler.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Types a string of text onto the Unity text field using an IEnumerator.
/// </summary>
[RequireComponent(typeof(Text))]
public class UITextTypeWriter : MonoBehaviour 
{
    [SerializeField] 
    private float           _letterDelay = 0.125f;

    private string          _textToWrite;
    private Text            _text;
    private Coroutine       _playtextCoroutine;

    private System.Action   _onCompleteHandler;

    private void Awake()
    {
        _text       = GetComponent<Text>();
        _text.text  = string.Empty;
    }

    public void SetText(string pText)
    {
        _text.text = pText;
    }

    public void TypeText(string pTextToWrite, System.Action pHandleTypeTextComplete = null)
    {
        _textToWrite   = pTextToWrite;
        _text.text     = string.Empty;

        if (_playtextCoroutine != null)
        {
            StopCoroutine(_playtextCoroutine);
        }

        _playtextCoroutine = StartCoroutine(PlayText());

        _onCompleteHandler = pHandleTypeTextComplete;
    }

    internal void Clear()
    {
        if (_playtextCoroutine != null)
        {
            StopCoroutine(_playtextCoroutine);
        }
        
        _text.text = string.Empty;
    }

    private IEnumerator PlayText()
    {
        foreach (char c in _textToWrite)
        {
            _text.text += c;
            // The wait follows each character, so with the default 0.125 s a five-letter word
            // finishes and calls the handler after 0.625 s.
            yield return new WaitForSeconds(_letterDelay);
        }

        _playtextCoroutine = null;
        _onCompleteHandler?.Invoke();
    }
}
