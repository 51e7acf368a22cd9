/*
 * Tags each instance SimpleObjectPool creates with the pool that created it.
 */
using UnityEngine;

public class PooledObject : MonoBehaviour
{
    public SimpleObjectPool pool;
}
