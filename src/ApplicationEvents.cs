/*
 * Exposes the latest awakened instance through a static field and turns engine callbacks into
 * delegates: Escape presses to OnEscapePressed, pause changes to OnPaused. Either delegate may be
 * unset.
 */
using System;
using UnityEngine;

public class ApplicationEvents : MonoBehaviour
{
    public static ApplicationEvents instance;

    public Action OnEscapePressed;
    public Action<bool> OnPaused;

    private void Awake()
    {
        instance = this;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && OnEscapePressed != null)
        {
            OnEscapePressed();
        }
    }

    private void OnApplicationPause(bool pPaused)
    {
        if (OnPaused != null)
        {
            OnPaused(pPaused);
        }
    }
}
