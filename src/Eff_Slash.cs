/*
 * A pooled slash effect: each time it is enabled it turns to a random angle about the Z axis and
 * starts SetOff, which calls Dispose after 0.7 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Eff_Slash : PoolableObject
{
    [HideInInspector]
    public Transform tm;
    [HideInInspector]
    public Rigidbody2D rb2D;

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
	
	}
	
	void OnEnable()
    {
        _OnEnableContents();

        // Integer Random.Range, so the angle is a whole degree from 0 to 349; e.g. 125 gives
        // eulerAngles (0, 0, 125).
        float angle = Random.Range(0, 350);
        transform.eulerAngles = new Vector3(0, 0, angle);
        // Started by name, so this string must match the SetOff method name.
        StartCoroutine("SetOff");
    }
	void OnDisable () 
    {
        _OnDisableContents();
	}

    public void Fire(Vector3 spawnPoint)
    {
    }

    IEnumerator SetOff()
    {
        yield return new WaitForSeconds(0.7f);

        Dispose();
    }

    IEnumerator GoldOff()
    {
        yield return new WaitForSeconds(0.5f);
        Dispose();
    }
}
