/*
 * Component that records which SimpleObjectPool an instance belongs to.
 */
using UnityEngine;

public class PooledObject : MonoBehaviour
{
    public SimpleObjectPool pool;
}
