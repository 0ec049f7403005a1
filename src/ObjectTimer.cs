/*
 * Each time the object is enabled, it starts a countdown of off_time × gm.time_mult seconds and
 * then deactivates itself; StopAllCoroutines first cancels any earlier countdown, so a re-enabled
 * object doesn't switch off early.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectTimer : MonoBehaviour
{
	public float off_time;

	void OnEnable()
	{
		StopAllCoroutines();
		StartCoroutine(Cor_Timer());
	}

	IEnumerator Cor_Timer()
	{
		yield return new WaitForSeconds(off_time * GameManager.instance.time_mult);
		transform.gameObject.SetActive(false);
	}
}
