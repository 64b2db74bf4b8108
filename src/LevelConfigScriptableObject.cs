/*
 * Asset listing level configs in order; level n reads entry n - 1, so level 0 or a level past the
 * count throws.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelConfigScriptableObject : ScriptableObject
{
    [SerializeField]
    private List<LevelConfig> _levelConfigs;

    // Level 1 is the first entry.
    public LevelConfig GetLevelConfig(int pLevel)
    {
        return _levelConfigs[pLevel - 1];
    }
}
