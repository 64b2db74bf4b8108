using System;
using System.Collections.Generic;

/// <summary>
/// The objectives of one level.
/// </summary>
[Serializable]
public class LevelConfig
{
    public List<Objective> Objectives;
}
