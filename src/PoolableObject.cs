/*
 * Base for pooled objects. Create records the owning pool and hides the object, and Dispose pushes
 * it back, so Create must run first.
 */
using UnityEngine;

public class PoolableObject : MonoBehaviour
{
    protected ObjectPool<PoolableObject> pPool;

    public virtual void Create(ObjectPool<PoolableObject> pool)
    {
        pPool = pool;

        this.gameObject.SetActive(false);
    }

    public virtual void Dispose()
    {
        pPool.PushObject(this);
    }

    public virtual void _OnEnableContents()
    { 

    }

    public virtual void _OnDisableContents()
    { 

    }
}
