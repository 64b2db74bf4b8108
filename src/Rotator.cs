/*
 * Spins the object around its local _axis at _speed degrees per second while Rotate is set,
 * optionally ignoring time scale, and randomizes the starting angle each time it is enabled.
 */
using UnityEngine;

public class Rotator : MonoBehaviour
{
    [SerializeField] private Vector3 _axis;
    [SerializeField] private float _speed = 10f;
    public bool Rotate;
    public bool UseUnscaledDeltaTime;
    public bool StartWithRandomRotation = true;

    private void OnEnable()
    {
        if (StartWithRandomRotation)
        {
            transform.localRotation = Quaternion.AngleAxis(UnityEngine.Random.Range(0, 360f), _axis);
        }
    }

    private void Update()
    {
        if (Rotate)
        {
            if (UseUnscaledDeltaTime)
            {
                transform.Rotate(_axis, _speed * Time.unscaledDeltaTime);
            }
            else
            {
                transform.Rotate(_axis, _speed * Time.deltaTime);
            }
        }
    }
}
