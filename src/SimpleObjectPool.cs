/*
 * Reuses instances of one prefab. GetObject pops an inactive instance or creates one, links it
 * back to this pool through PooledObject and activates it. ReturnObject deactivates the instance,
 * parents it under the pool and stacks it for reuse.
 */
using System.Collections.Generic;
using UnityEngine;

public class SimpleObjectPool : MonoBehaviour
{
    [SerializeField]
    private GameObject _prefab;

    private readonly Stack<GameObject> _inactiveObjects = new Stack<GameObject>();

    public GameObject GetObject()
    {
        var pooledGameObject = _inactiveObjects.Count > 0 ? _inactiveObjects.Pop() : Instantiate(_prefab);

        var pooledObject = pooledGameObject.GetComponent<PooledObject>();
        if (pooledObject == null)
        {
            pooledObject = pooledGameObject.AddComponent<PooledObject>();
        }
        // The link is reset on every get, so it always names the pool that last handed the object
        // out.
        pooledObject.pool = this;

        pooledGameObject.SetActive(true);
        return pooledGameObject;
    }

    public void ReturnObject(GameObject pObject)
    {
        pObject.SetActive(false);
        pObject.transform.SetParent(transform);
        // Each object must be returned once; a second return stacks it twice, and two later gets
        // would hand out the same object.
        _inactiveObjects.Push(pObject);
    }
}
