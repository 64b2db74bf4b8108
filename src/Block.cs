/*
 * A block's serialized icon and objective type, both read-only, plus an int value that Setup sets
 * and that stays 0 until then.
 */
using UnityEngine;

public class Block : MonoBehaviour
{
    [SerializeField]
    private Sprite              _icon;
    [SerializeField]
    private BlockObjectiveType  _blockObjectiveType;

    public Sprite Icon
    {
        get { return _icon; }
    }

    public BlockObjectiveType BlockObjectiveType
    {
        get { return _blockObjectiveType; }
    }

    public int Value { get; private set; }

    public void Setup(int pValue)
    {
        Value = pValue;
    }
}
