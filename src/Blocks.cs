using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The block prefabs, one for each objective type.
/// </summary>
public class Blocks : ScriptableObject
{
    [SerializeField]
    private List<Block> _blocks;

    public Block GetBlock(BlockObjectiveType pType)
    {
        return _blocks.Find(block => block.BlockObjectiveType == pType);
    }
}
