/*
 * Shakes a Cinemachine virtual camera by holding its Perlin noise amplitude at _amplitude for a
 * set duration, then setting it to zero. Update measures frame time with realtimeSinceStartup, so
 * the countdown ignores time scale and keeps running while the game is paused. Setting TestIt in
 * the Inspector triggers one shake.
 */
using Cinemachine;
using System.Collections;
using UnityEngine;

public class VCamShake : MonoBehaviour
{

    [SerializeField] private float _duration = 0.2f;
    [SerializeField] private float _amplitude = 0.5f;

    public bool TestIt;

    private CinemachineVirtualCamera _vcam;
    private CinemachineBasicMultiChannelPerlin _noise;
    private float _timeAtCurrentFrame;
    private float _timeAtLastFrame;
    private float _fakeDelta;

    private void Awake()
    {
        _vcam = GetComponent<CinemachineVirtualCamera>();
        if (_vcam == null)
        {
            Debug.LogError("No virtual camera attached");
        }

        _noise = _vcam.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
        if (_noise == null)
        {
            Debug.LogError("No nosie on virtual camera");
        }
        // Noise starts silent; only ShakeRoutine raises it.
        _noise.m_AmplitudeGain = 0;
    }

    private void Update()
    {
        _timeAtCurrentFrame = Time.realtimeSinceStartup;
        _fakeDelta = _timeAtCurrentFrame - _timeAtLastFrame;
        _timeAtLastFrame = _timeAtCurrentFrame;

        if (TestIt)
        {
            TestIt = false;
            Shake(_duration);
        }
    }

    public void Shake(float duration)
    {
        // A new shake restarts the countdown instead of stacking with a running one.
        StopAllCoroutines();
        StartCoroutine(ShakeRoutine(duration));
    }

    private IEnumerator ShakeRoutine(float duration)
    {
        while (duration > 0)
        {
            _noise.m_AmplitudeGain = _amplitude;
            // Uses the real-time delta from Update, so a 0.2 s shake lasts 0.2 real seconds at any
            // time scale.
            duration -= _fakeDelta;
            yield return null;
        }
        _noise.m_AmplitudeGain = 0;
    }
}
