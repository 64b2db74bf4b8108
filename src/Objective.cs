using System;

/// <summary>
/// How many blocks of a type a level asks for.
/// </summary>
[Serializable]
public class Objective
{
    public BlockObjectiveType   BlockObjectiveType;
    public int                  Amount;
}
