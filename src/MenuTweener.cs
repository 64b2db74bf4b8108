/*
 * Moves, fades and scales one UI element between two poses. The in pose is captured from its
 * transform when Init first runs; the out pose lies past the camera's view, at zero scale on the
 * chosen axes and at zero alpha. Init runs from Start, or lazily from any public tween call.
 * TweenIn and TweenOut animate with LeanTween, while SnapIn and SnapOut jump straight to the end
 * state. Each of these first cancels tweens running on this GameObject, so a new call replaces an
 * unfinished one. Raycast blocking is turned off on the way out and restored on the way in.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class MenuTweener : MonoBehaviour
{
    /// <summary>
    /// Side through which the element leaves and returns; None turns position tweening off.
    /// </summary>
    public enum TweenSetup { OutLeft, OutRight, OutBottom, OutTop, None }
    /// <summary>
    /// Axes collapsed to zero in the out pose; None turns scale tweening off.
    /// </summary>
    enum ScaleSetting { None, Horizontal, Vertical, Both }
    /// <summary>
    /// When true, Init moves the element into its out pose right after recording the in pose.
    /// </summary>
    [SerializeField] bool _startOut = true;
    [SerializeField] bool _tweenAlpha;
    [SerializeField] TweenSetup _tweenDirection;
    [SerializeField] ScaleSetting _scaleDirection;

    [Header("Tween in settings")]
    [SerializeField] LeanTweenType _easeType = LeanTweenType.easeOutQuad;
    [SerializeField] float _delay;
    [SerializeField] float _easeTime = 0.2f;

    [Header("Tween out settings")]
    [SerializeField] LeanTweenType _easeTypeOut = LeanTweenType.easeOutQuad;
    [SerializeField] float _delayOut = 0;
    [SerializeField] float _easeTimeOut = 0.2f;

    /// <summary>
    /// World position and local scale recorded by Init; the in tweens and SnapIn return to these
    /// values.
    /// </summary>
    Vector3 _inPosition;
    Vector3 _inScale = Vector3.one;

    Canvas _rootCanvas;
    CanvasGroup _canvasGroup;

    bool _isInitialized = false;

    /// <summary>
    /// The CanvasGroup's blocksRaycasts value as configured, restored on the way in so that an
    /// element set not to block input stays that way.
    /// </summary>
    bool _blockRaycastWhenVisible = false;

    RectTransform _thisRect;

    public RectTransform ThisRect
    {
        get
        {
            if (_thisRect == null)
            {
                _thisRect = transform.GetComponent<RectTransform>();
            }
            return _thisRect;
        }
    }

    /// <summary>
    /// CanvasUI polls this to delay its first Hide.
    /// </summary>
    public bool IsInitialized
    {
        get
        {
            return _isInitialized;
        }
    }

    void Start()
    {
        Init();
    }

    void Init()
    {
        // This guard makes Init run once only; a second run would record the out pose as the in
        // pose.
        if (_isInitialized)
            return;

        _canvasGroup = GetComponent<CanvasGroup>();
        _rootCanvas = transform.root.GetComponent<Canvas>();

        _blockRaycastWhenVisible = _canvasGroup.blocksRaycasts;
        // These must be read before the out-pose changes below, while the element still sits at
        // its designed place.
        _inPosition = transform.position;
        _inScale = transform.localScale;

        if (_startOut && _tweenDirection != TweenSetup.None)
        {
            ThisRect.position = GetOutPosition();
        }
        if (_tweenAlpha && _startOut)
        {
            _canvasGroup.alpha = 0;
        }
        if ((_scaleDirection != ScaleSetting.None) && _startOut)
        {
            transform.localScale = GetOutScale();
        }

        _isInitialized = true;
    }

    private Vector3 GetOutScale()
    {
        Vector3 outScale = Vector3.zero;

        switch (_scaleDirection)
        {
            case ScaleSetting.None:
                break;
            case ScaleSetting.Horizontal:
                // Only the collapsed axis is zeroed, and the other axes keep the current scale; an
                // in scale of (1, 2, 1) with Horizontal gives (0, 2, 1). None leaves Vector3.zero,
                // but callers only call this when scaling is enabled.
                outScale = new Vector3(0, transform.localScale.y, transform.localScale.z);
                break;
            case ScaleSetting.Vertical:
                outScale = new Vector3(transform.localScale.x, 0, transform.localScale.z);
                break;
            case ScaleSetting.Both:
                outScale = Vector3.zero;
                break;
        }

        return outScale;
    }

    /// <summary>
    /// A call with no arguments binds to this overload, because the two optional-parameter
    /// overloads would otherwise both match.
    /// </summary>
    public void TweenIn()
    {
        TweenIn(false, null);
    }

    public void TweenIn(Action pOnCompleteHandler = null)
    {
        TweenIn(false, pOnCompleteHandler);
    }

    public void TweenIn(bool pIgnoreTimeScale = false, Action pOnCompleteHandler = null)
    {
        if (!_isInitialized)
        {
            Debug.Log("Tweening in uninitialized menutweener " + this.name);
            Init();
        }

        LeanTween.cancel(gameObject);
        // Restores the configured blocking before the element arrives, so it accepts input while
        // still animating in.
        _canvasGroup.blocksRaycasts = _blockRaycastWhenVisible;

        bool completeSet = false;

        if (_tweenDirection != TweenSetup.None)
        {
            LTDescr tween = LeanTween.move(gameObject, _inPosition, _easeTime).
                setEase(_easeType).
                setDelay(_delay).
                setIgnoreTimeScale(pIgnoreTimeScale);

            // The handler is attached to only the first tween created, in the order move, alpha,
            // scale, so it runs once. All three tweens share _easeTime and _delay and end
            // together. If no mode is enabled, no tween is created and the handler is never
            // called.
            if (pOnCompleteHandler != null)
            {
                tween.setOnComplete(pOnCompleteHandler);
                completeSet = true;
            }
        }
        if (_tweenAlpha)
        {
            var tweenAlpha = LeanTween.alphaCanvas(_canvasGroup, 1, _easeTime).
                setDelay(_delay).setIgnoreTimeScale(pIgnoreTimeScale);

            if (pOnCompleteHandler != null && !completeSet)
            {
                tweenAlpha.setOnComplete(pOnCompleteHandler);
                completeSet = true;
            }
        }
        if (_scaleDirection != ScaleSetting.None)
        {
            var tweenScale = LeanTween.scale(gameObject, _inScale, _easeTime).
                setEase(_easeType).
                setDelay(_delay).
                setIgnoreTimeScale(pIgnoreTimeScale);

            if (pOnCompleteHandler != null && !completeSet)
            {
                tweenScale.setOnComplete(pOnCompleteHandler);
                completeSet = true;
            }
        }
    }

    /// <summary>
    /// Applies the same pose as TweenIn without animation. Cancelling first stops a running tween
    /// from overwriting the snapped values on later frames.
    /// </summary>
    public void SnapIn()
    {
        if (!_isInitialized)
            Init();

        _canvasGroup.blocksRaycasts = _blockRaycastWhenVisible;
        LeanTween.cancel(gameObject);

        if (_tweenDirection != TweenSetup.None)
        {
            transform.position = _inPosition;
        }
        if (_tweenAlpha)
        {
            _canvasGroup.alpha = 1;
        }
        if (_scaleDirection != ScaleSetting.None)
        {
            transform.localScale = _inScale;
        }
    }

    public void SnapOut()
    {
        if (!_isInitialized)
            Init();

        // Input is turned off immediately, so the element stops catching clicks as soon as it
        // starts leaving.
        _canvasGroup.blocksRaycasts = false;
        LeanTween.cancel(gameObject);
        if (_tweenDirection != TweenSetup.None)
        {
            transform.position = GetOutPosition();
        }
        if (_tweenAlpha)
        {
            _canvasGroup.alpha = 0;
        }
        if (_scaleDirection != ScaleSetting.None)
        {
            transform.localScale = GetOutScale();
        }
    }

    public void TweenOut()
    {
        TweenOut(false, null);
    }

    public void TweenOut(Action pOnCompleteHandler = null)
    {
        TweenOut(false, pOnCompleteHandler);
    }

    public void TweenOut(bool pIgnoreTimeScale = false, Action pOnCompleteHandler = null)
    {
        if (!_isInitialized)
            Init();


        _canvasGroup.blocksRaycasts = false;

        bool completeSet = false;

        LeanTween.cancel(gameObject);
        if (_tweenDirection != TweenSetup.None)
        {
            // The out position is computed now from the current rect size and screen, not cached,
            // so it follows resolution or layout changes.
            var tween = LeanTween.move(gameObject, GetOutPosition(), _easeTimeOut).
                setEase(_easeTypeOut).
                setDelay(_delayOut).
                setIgnoreTimeScale(pIgnoreTimeScale);

            if (pOnCompleteHandler != null)
            {
                tween.setOnComplete(pOnCompleteHandler);
                completeSet = true;
            }
        }
        if (_tweenAlpha)
        {
            var tweenAlpha = LeanTween.alphaCanvas(_canvasGroup, 0, _easeTimeOut).
                setDelay(_delayOut).
                setIgnoreTimeScale(pIgnoreTimeScale);

            if (pOnCompleteHandler != null && !completeSet)
            {
                tweenAlpha.setOnComplete(pOnCompleteHandler);
                completeSet = true;
            }
        }
        if (_scaleDirection != ScaleSetting.None)
        {
            // GetOutScale reads the current localScale, so the axes that are not collapsed keep
            // whatever scale the element has when the tween starts.
            var tweenScale = LeanTween.scale(gameObject, GetOutScale(), _easeTimeOut).
                setEase(_easeTypeOut).
                setDelay(_delayOut).
                setIgnoreTimeScale(pIgnoreTimeScale);

            if (pOnCompleteHandler != null && !completeSet)
            {
                tweenScale.setOnComplete(pOnCompleteHandler);
                completeSet = true;
            }
        }
    }

    private Vector3 GetOutPosition()
    {
        Vector3 pos = Vector3.zero;

        Vector3[] worldCorners = new Vector3[4];
        // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right in that order.
        // Corners 1 to 2 span the width, and corners 3 to 2 span the height.
        ThisRect.GetWorldCorners(worldCorners);

        Vector3 topLeft = worldCorners[1];
        Vector3 topRight = worldCorners[2];
        Vector3 bottomRight = worldCorners[3];

        // The root Canvas must have a worldCamera. For an orthographic camera, orthographicSize is
        // half the view's height in world units, and the half-width follows from the screen
        // aspect. Multiplying before dividing keeps the int screen sizes in float arithmetic.
        float cameraHeight = _rootCanvas.worldCamera.orthographicSize;
        float cameraWidth = cameraHeight * Screen.width / Screen.height;
        switch (_tweenDirection)
        {
            case TweenSetup.OutRight:
                // Example: orthographicSize 5 on a 1920×1080 screen gives a half-width of about
                // 8.89. A 4-unit-wide element then gets x ≈ 12.89, so its centre lies one full
                // element width past the right edge of a view centred on x = 0. The other
                // coordinates are kept from the current position.
                float outRightPosX = (topRight - topLeft).magnitude + cameraWidth;
                pos = new Vector3(outRightPosX, ThisRect.position.y, ThisRect.position.z);
                break;
            case TweenSetup.OutLeft:
                float outLeftPosX = -(topRight - topLeft).magnitude - cameraWidth;
                pos = new Vector3(outLeftPosX, ThisRect.position.y, ThisRect.position.z);
                break;
            case TweenSetup.OutTop:
                float outTopPosY = cameraHeight + (topRight - bottomRight).magnitude;
                pos = new Vector3(transform.position.x, outTopPosY, transform.position.z);
                break;
            case TweenSetup.OutBottom:
                float outBottomPosY = -(topRight - bottomRight).magnitude - cameraHeight;
                pos = new Vector3(ThisRect.position.x, outBottomPosY, ThisRect.position.z);
                break;
            // Returns the in position, although callers skip position work for None.
            case TweenSetup.None:
                pos = _inPosition;
                break;
        }

        return pos;
    }
}
