/*
 * A pooled sword-line effect that removes itself after half a second: OnEnable starts the SetOff
 * timer, which calls Dispose, and OnDisable resets the local scale to the value captured in Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Eff_SwordLine2 : PoolableObject
{
    [HideInInspector]
    public Transform tm;
    [HideInInspector]
    public Rigidbody2D rb2D;

    public Vector3 size_origin;

    private float force;

    public override void Create(ObjectPool<PoolableObject> pool)
    {
        base.Create(pool);
    }
    public override void Dispose()
    {
        base.Dispose();
    }
    public override void _OnEnableContents()
    {
        base._OnEnableContents();
    }
    public override void _OnDisableContents()
    {
        base._OnDisableContents();
    }


	void Awake () 
    {
        size_origin = transform.localScale;
	}
	
	void OnEnable()
    {
        _OnEnableContents();

        // Deactivating the GameObject stops this coroutine, so each enable runs its own 0.5-second
        // timer.
        StartCoroutine(SetOff());
    }
	void OnDisable () 
    {
        _OnDisableContents();
        transform.localScale = size_origin;
	}

    public void Fire(Vector3 spawnPoint)
    {
        
    }

    IEnumerator SetOff()
    {
        yield return new WaitForSeconds(0.5f);

        Dispose();
    }
}
