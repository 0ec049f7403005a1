/*
 * Pooled death effect that disposes itself two seconds after being enabled; the pool overrides
 * only pass through to PoolableObject.
 */
using UnityEngine;
using System.Collections;

public class Eff_Dead : PoolableObject
{
    [HideInInspector] public Transform tm;
    [HideInInspector] public Rigidbody2D rb2D;

    float force;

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

    void Awake()
    {

    }

    void OnEnable()
    {
        _OnEnableContents();
        StartCoroutine(SetOff());
    }

    void OnDisable()
    {
        _OnDisableContents();
    }

    public void Fire(Vector3 spawnPoint)
    {

    }

    IEnumerator SetOff()
    {
        // WaitForSeconds uses scaled time, so at a timeScale of 2 the effect lasts one real
        // second.
        yield return new WaitForSeconds(2f);
        Dispose();
    }
}
