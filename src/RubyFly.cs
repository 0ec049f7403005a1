/*
 * Shows a collectible ruby object on a timer. Reset picks a countdown of 50 to 59 ticks, each
 * lasting gm.time_mult seconds, and the object appears when it reaches zero. Get_Fly grants 1 to 3
 * rubies, plays effects at the object with one particle per ruby, hides it and restarts the
 * countdown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RubyFly : MonoBehaviour
{
    public GameObject obj_rubyfly;
    public ParticleSystem eff_ruby;
    public GameObject eff_round;
    float flytime_origin;
    float flytime;
    GameManager gm;

    void Awake()
    {
        gm = GameManager.instance;
        Reset();
    }

    public void Get_Fly()
    {
        int ruby = Random.Range(1, 4);
        gm.ruby += ruby;
        eff_ruby.transform.localPosition = obj_rubyfly.transform.localPosition;
        eff_ruby.maxParticles = ruby;
        eff_ruby.gameObject.SetActive(true);
        obj_rubyfly.SetActive(false);
        eff_round.transform.localPosition = obj_rubyfly.transform.localPosition;
        eff_round.SetActive(true);
        gm.Play_SoundEff("Cash");
        Reset();
    }

    public void Reset()
    {
        flytime_origin = Random.Range(50, 60);
        flytime = flytime_origin;
        StartCoroutine(Cor_Timer());
    }

    IEnumerator Cor_Timer()
    {
        yield return new WaitForSeconds(1 * gm.time_mult);
        flytime--;
        if (flytime > 0)
        {
            StartCoroutine(Cor_Timer());
        }
        else
        {
            obj_rubyfly.SetActive(true);
            // The animator speed is the inverse of the tick length, so a time_mult of 0.5 plays it
            // at double speed.
            obj_rubyfly.GetComponent<Animator>().speed = 1 / gm.time_mult;
        } 
    }
}
