using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SimpleObjectPool : MonoBehaviour
{
    // the prefab that this object pool returns instances of
    public GameObject prefab;

    // a collection of objects ready for use (not active in hierarchy)
    private Stack<GameObject> inactiveInstances = new Stack<GameObject>();

    public GameObject GetObject()
    {
        GameObject spawnedGameObject;        

        // if we don't have any objects on the stack, we need to instantiate one
        if (inactiveInstances.Count > 0)
        {
            // Returned instances are reused last-in, first-out.
            spawnedGameObject = inactiveInstances.Pop();
        }
        else
        {
            // Only new instances get a PooledObject, so the component is added exactly once per
            // object.
            spawnedGameObject = (GameObject)GameObject.Instantiate(prefab);

            // this connects the pooled object to its originating object pool
            PooledObject pooledObject = spawnedGameObject.AddComponent<PooledObject>();
            pooledObject.pool = this;
        }
        
        // reactivate the game object we are handed
        spawnedGameObject.transform.SetParent(null);
        spawnedGameObject.SetActive(true);
        return spawnedGameObject;
    }

    public void ReturnObject(GameObject toReturn)
    {

        PooledObject pooledObject = toReturn.GetComponent<PooledObject>();

        // if the returned object was spawned from this pool
        if (pooledObject != null && pooledObject.pool == this)
        {
            // Deactivating before the push keeps every stacked entry inactive, which GetObject
            // relies on.
            toReturn.transform.SetParent(transform);
            toReturn.SetActive(false);
            inactiveInstances.Push(toReturn);
        }
        else
        {
            // An object with no PooledObject or from another pool is destroyed, never added here.
            Debug.LogWarning(toReturn.name + " was returned to a pool it wasn't spawned from! Destroying.");
            Destroy(toReturn);
        }
    }

}
