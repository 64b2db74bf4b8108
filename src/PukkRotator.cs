/*
 * Declares a component with no members, adding nothing beyond MonoBehaviour itself.
 */
using UnityEngine;

public class PukkRotator : MonoBehaviour
{
}
