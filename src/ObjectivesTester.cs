/*
 * Space-press test of the objectives bar. It collapses the background width and fills the
 * container with three pooled entries for _block. It then grows the background to the container's
 * width and scales the entries up one by one.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class ObjectivesTester : MonoBehaviour
{
    [SerializeField]
    private SimpleObjectPool _pool;

    [SerializeField]
    private RectTransform _objectivesContainer;

    [SerializeField]
    private RectTransform _background;

    [SerializeField]
    private Block _block;

    private int amount = 3;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            StartCoroutine(AddBlocks());
        }
    }

    private IEnumerator AddBlocks()
    {
        _background.sizeDelta = new Vector2(0, _background.sizeDelta.y);
        var entries = new List<ObjectiveEntryUI>();

        for (int i = 0; i < amount; i++)
        {
            var obj = _pool.GetObject();
            var comp = obj.GetComponent<ObjectiveEntryUI>();

            // Entry counts are i + 10, so the three entries show 10, 11 and 12.
            comp.SetObjective(_block, i + 10);
            comp.transform.SetParent(_objectivesContainer);
            entries.Add(comp);
        }

        // The container width is read only after the frame ends, once the new entries have been
        // parented into it.
        yield return new WaitForEndOfFrame();
        var backgroundSize = new Vector2(_objectivesContainer.sizeDelta.x, _background.sizeDelta.y);
        LeanTween.size(_background, backgroundSize, 0.2f);

        foreach (var entry in entries)
        {
            yield return new WaitForSeconds(0.2f);
            entry.ScaleUp();
        }
    }
}
