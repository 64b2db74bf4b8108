// Stand-in for the ScrollSnapRect script: pages side by side in its first child, snapped to startingPage.
using UnityEngine;

public class ScrollSnapRect : MonoBehaviour
{
    public int startingPage;

    public void Start()
    {
        Transform content = transform.GetChild(0);
        float pageWidth = ((RectTransform)transform).sizeDelta.x;
        Vector3 position = content.localPosition;
        content.localPosition = new Vector3(-startingPage * pageWidth, position.y, position.z);
    }
}
