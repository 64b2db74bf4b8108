using System;
using UnityEngine;

public class Level : MonoBehaviour
{
    // Raised by the gameplay with the amount of the objective that is left.
    public Action<BlockObjectiveType, int> OnObjectiveUpdated;
}
