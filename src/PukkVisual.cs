using UnityEngine;

/// <summary>
/// Declares a component with no members, adding nothing beyond MonoBehaviour itself.
/// </summary>
public class PukkVisual : MonoBehaviour
{
}
