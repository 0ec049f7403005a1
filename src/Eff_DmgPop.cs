/*
 * A pooled damage-number popup: on each enable its 3D Rigidbody gets a random upward and sideways
 * push, and a coroutine calls Dispose one second later. Awake records the starting local position,
 * and OnDisable moves the popup back there, hides the critical image and sets the text white, so
 * the next reuse starts from the same look.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Eff_DmgPop : PoolableObject
{
    [HideInInspector]
    public Transform tm;
    [HideInInspector]
    public Rigidbody2D rb2D;
    public Text txt_dmg;
    public GameObject img_critical;
    public Shake shake;

    private Vector3 position_origin;
    private RectTransform rect;
    private Vector3 pos_origin;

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
        rect = GetComponent<RectTransform>();
        pos_origin = rect.localPosition;
    }
	
    void OnEnable()
    {
        _OnEnableContents();

        Rigidbody rb = GetComponent<Rigidbody>();
        rb.isKinematic = true;
        rb.isKinematic = false;

        // The int overload of Random.Range excludes its maximum, so the push is 300 to 349 along
        // transform.up and -70 to 69 along transform.right.
        float force_z = Random.Range(300, 350);
        float force_x = Random.Range(-70, 70);
        rb.AddForce(transform.up * force_z);
        rb.AddForce(transform.right * force_x);

        StartCoroutine("SetOff");

    }
	void OnDisable () 
    {
        _OnDisableContents();

        rect.localPosition = pos_origin;
        img_critical.SetActive(false);
        txt_dmg.color = Color.white;
    }

    public void Fire(Vector3 spawnPoint)
    {
    }

    IEnumerator SetOff()
    {
        yield return new WaitForSeconds(1f);
        Dispose();
    }

    IEnumerator GoldOff()
    {
        yield return new WaitForSeconds(0.5f);
        Dispose();
    }
}
