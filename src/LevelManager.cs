using UnityEngine;

public class LevelManager : MonoBehaviour
{
    // Counted by the gameplay.
    public int CompletedLevelsThisSession { get; set; }
}
