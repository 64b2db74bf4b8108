using UnityEngine;

/// <summary>
/// A state of the game loop. When it ends, GameLoopManager starts the next one.
/// </summary>
public class LoopState : MonoBehaviour
{
    private GameLoopManager _loopManager;

    public void Init(GameLoopManager pLoopMan)
    {
        _loopManager = pLoopMan;
    }

    internal void Begin()
    {
        StartState();
    }

    protected virtual void StartState()
    {
    }

    protected virtual void EndState()
    {
        _loopManager.HandleStateEnded(this);
    }
}
