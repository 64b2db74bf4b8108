/*
 * Invokes the configured UnityEvent every time the component is enabled.
 */
using UnityEngine;
using UnityEngine.Events;

public class TimelineScriptRunner : MonoBehaviour
{
    public UnityEvent ToRunOnEnable;

    private void OnEnable()
    {
        ToRunOnEnable.Invoke();
    }
}
