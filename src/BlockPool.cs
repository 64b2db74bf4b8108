/*
 * Hands out blocks by prefab name and takes them back for reuse. GetBlock reuses an inactive
 * pooled block of that name, or else instantiates the matching prefab; ReturnBlock deactivates a
 * block and keeps it for later.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlockPool : MonoBehaviour
{
    [SerializeField]
    private List<Block> _blockPrefabs;

    private readonly List<Block> _pooledBlocks = new List<Block>();

    // A pooled or new instance of the block prefab with that name, active.
    public Block GetBlock(string pName)
    {
        var block = _pooledBlocks.Find(pooled => pooled.name == pName);
        if (block != null)
        {
            _pooledBlocks.Remove(block);
        }
        else
        {
            block = Instantiate(_blockPrefabs.Find(prefab => prefab.name == pName));
            // Instantiate adds a clone suffix to the name; resetting the name lets the block match
            // by name after it is returned.
            block.name = pName;
        }

        block.gameObject.SetActive(true);
        return block;
    }

    public void ReturnBlock(Block pBlock)
    {
        pBlock.gameObject.SetActive(false);
        // Return each block once; a second return lists it twice.
        _pooledBlocks.Add(pBlock);
    }
}
