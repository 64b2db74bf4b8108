/*
 * Exposes the serialized PukkVisual and PukkRotator and, when asked to scale up, cancels LeanTween
 * tweens on this object before firing the animator's RandomSet trigger.
 */
using UnityEngine;

public class PukkCustomization : MonoBehaviour
{
    [SerializeField] private PukkVisual _visual;
    [SerializeField] private PukkRotator _rotator;
    [SerializeField] private Animator _animator;

    public PukkVisual Visual
    {
        get { return _visual; }
    }
    public PukkRotator Rotator
    {
        get { return _rotator; }
    }

    internal void ShowScaleUpAnimation()
    {
        LeanTween.cancel(gameObject);
        _animator.SetTrigger("RandomSet");
    }
}
