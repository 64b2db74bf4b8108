/*
 * Test helper that lays out pooled blocks in a grid and drives them from the keyboard: Up builds
 * the blocks, Down returns every block to the pool, and Space starts a coroutine over the active
 * blocks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GoldBlockTester : MonoBehaviour
{
    [SerializeField]
    private BlockPool _pool;

    [SerializeField]
    private int _blocks = 10;

    private List<Block> _activeBlocks;

    public GoldBlockTester()
    {

    }

    void Start()
    {
        MakeBlocks();
    }

    private void MakeBlocks()
    {
        // Keeps a second build from running while a set is already out. HideBlocks sets the list
        // to null so that Up can build again.
        if (_activeBlocks != null) return;

        _activeBlocks = new List<Block>();

        var x = 0;
        var z = 0;

        for (int i = 0; i < _blocks; i++)
        {
            var block = _pool.GetBlock("i");

            block.Setup(1);

            block.transform.SetParent(transform);
            block.transform.localPosition = new Vector3(x * 2, 0, z * 2);
            x++;

            // Each row holds seven blocks two units apart. The eighth block (i = 7) wraps to x =
            // 0, z = 1, at local position (0, 0, 2).
            if (x >= 7)
            {
                x = 0;
                z++;
            }
            _activeBlocks.Add(block);
        }
    }

    private void HideBlocks()
    {
        if (_activeBlocks == null) return;

        foreach (var item in _activeBlocks)
        {
            _pool.ReturnBlock(item);
        }
        _activeBlocks.Clear();
        _activeBlocks = null;
    }

    private IEnumerator MakeCoins()
    {
        if (_activeBlocks == null) yield break;

        foreach (var item in _activeBlocks)
        {
            yield return new WaitForSeconds(0.01f);
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            StartCoroutine(MakeCoins());
        }
        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            HideBlocks();
        }

        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            MakeBlocks();
        }

    }
}
