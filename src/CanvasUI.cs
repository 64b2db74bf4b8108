/*
 * Base class for full-screen menu panels. It switches a content container, an optional camera and
 * the root canvas's GraphicRaycaster on and off together. Awake stretches the panel to its anchors
 * and then hides it. When child MenuTweeners exist, the hide waits until each of them has
 * initialized, and it is skipped if Show ran during the wait. Subclasses extend Show and Hide and
 * call the base versions.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class CanvasUI : MonoBehaviour
{
    [SerializeField] private Transform _container;
    [SerializeField] Camera _canvasCamera = null;

    /// <summary>
    /// Show sets this and Hide clears it, and the delayed hide checks it so that a panel shown
    /// during the wait stays visible.
    /// </summary>
    protected bool _isActive = false;
    /// <summary>
    /// This comes from the root object, so every CanvasUI under that root shares it. Hiding any one
    /// of them disables input for all of them until a Show enables it again.
    /// </summary>
    GraphicRaycaster _graphicsRaycaster;
    MenuTweener[] _tweeners;

    void Awake()
    {
        _graphicsRaycaster = transform.root.GetComponent<GraphicRaycaster>();

        RectTransform rect = GetComponent<RectTransform>();
        // Zero offsets put the rect's edges exactly on its anchors.
        rect.offsetMax = rect.offsetMin = Vector2.zero;

        _tweeners = GetComponentsInChildren<MenuTweener>();

        // Deactivating the container would stop Unity from calling Start on the tweeners inside
        // it, so they could never record their in pose. The hide is therefore deferred until they
        // have.
        if (_tweeners != null && _tweeners.Length > 0)
        {
            StartCoroutine(HideWhenTweenersComplete());
        }
        else
        {
            Hide();
        }
    }

    /// <summary>
    /// Checks once per frame, at the end of the frame, until every tweener reports IsInitialized.
    /// </summary>
    System.Collections.IEnumerator HideWhenTweenersComplete()
    {
        bool allComplete = false;
        while (!allComplete)
        {
            bool previousTweenerComplete = true;
            for (int i = 0; i < _tweeners.Length; i++)
            {
                // allComplete ends true only when every tweener is initialized, because a single
                // false value is carried forward through previousTweenerComplete.
                allComplete = _tweeners[i].IsInitialized && previousTweenerComplete;
                previousTweenerComplete = allComplete;
            }
            yield return new WaitForEndOfFrame();
        }

        // A panel that was shown while the tweeners were still initializing is left visible.
        if (!_isActive)
        {
            Hide();
        }
        yield return 0;
    }

    public virtual void Show()
    {
        _isActive = true;
        if (_graphicsRaycaster)
            _graphicsRaycaster.enabled = true;

        _container.gameObject.SetActive(true);

        if (_canvasCamera)
            _canvasCamera.gameObject.SetActive(true);
    }

    public virtual void Hide()
    {
        _isActive = false;

        _container.gameObject.SetActive(false);

        if (_canvasCamera)
            _canvasCamera.gameObject.SetActive(false);

        if (_graphicsRaycaster)
            _graphicsRaycaster.enabled = false;

    }
}
