/*
 * Plays a punch animation on the Image children of this object each time the view is selected,
 * after putting every child back to the local position, rotation and scale recorded in Awake. Each
 * successive Image child gets a punch whose strength is multiplied by multiplyOffset, so the
 * punches alternate direction and grow. All Text under the parent is switched off first, and only
 * direct children with Text and no Image that the loop reaches are enabled again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// ReSharper disable once CheckNamespace

/// <summary>
/// Animates snapping premium items entering the view.
/// </summary>
public class PremiumItemEntersView : MonoBehaviour
{
    private List<Vector3>       _scales;
    private List<Vector3>       _positions;
    private List<Quaternion>    _rotations;

    [Header("iTween Parameters for parallax")]
    public Vector3              punchScale          = new Vector3(0.1f, 0.1f, 0);
    public Vector3              punchPosition       = new Vector3(500, 1, 0);
    public float                punchTimeScale      = 1.15f;
    public float                punchTimePosition   = 1.15f;
    public float                multiplyOffset      = -2;
    public float                startingOffset      = 0.3f;

    private float               _offset;

    private void Awake()
    {
        _scales     = new List<Vector3>();
        _positions  = new List<Vector3>();
        _rotations  = new List<Quaternion>();

        for (int i = 0; i < transform.childCount; i++)
        {
            _scales.Add(transform.GetChild(i).localScale);
            _positions.Add(transform.GetChild(i).localPosition);
            _rotations.Add(transform.GetChild(i).localRotation);
        }
    }

    public void SelectedView()
    {
        var texts = transform.parent.GetComponentsInChildren<Text>();
        foreach (var t in texts)
        {
            t.enabled = false;
        }

        // With the defaults the factors run 0.3, -0.6, 1.2, -2.4, so the first punch moves by
        // (150, 0.3, 0).
        _offset = startingOffset;
        iTween.Stop();
        safetyReset();

        foreach (Transform child in transform)
        {
            // A child carrying more than four iTween components ends the loop, which leaves later
            // children untouched.
            if (child.GetComponents<iTween>().Length > 4)
            {
                return;
            }

            if (child.GetComponent<Image>())
            {
                iTween.PunchPosition(child.gameObject, punchPosition * _offset, punchTimePosition);
                iTween.PunchScale(child.gameObject, punchScale * _offset, punchTimeScale);
                _offset *= multiplyOffset;
            }
            else if (child.GetComponent<Text>())
            {
                child.GetComponent<Text>().enabled = true;
            }
        }
    }

    private void safetyReset()
    {
        // Relies on the child count and order matching what Awake captured, since index i reads
        // the stored lists.
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).localPosition = _positions[i];
            transform.GetChild(i).localRotation = _rotations[i];
            transform.GetChild(i).localScale    = _scales[i];
        }
    }
}
