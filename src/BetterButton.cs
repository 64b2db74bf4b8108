using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A button that reacts as soon as it is pressed down.
/// </summary>
public class BetterButton : MonoBehaviour, IPointerDownHandler
{
    public Action OnButtonDown;

    public void OnPointerDown(PointerEventData pEventData)
    {
        OnButtonDown?.Invoke();
    }
}
