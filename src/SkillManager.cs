/*
 * Runs a timed multi-hit skill. Do_Skill starts it only from the ready state while the player is
 * in battle. Cor_Skill_0 then calls gm.OneClick repeatedly, and Cor_CoolTimer counts a cooldown
 * gauge back down to ready. The field ss gates all three steps and moves from ready to run to cool
 * and back to ready. Both coroutines chain by starting a fresh copy of themselves each step, and
 * every wait is scaled by gm.time_mult.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SkillManager : MonoBehaviour {
    public enum skill_State
    {
        none, ready, cool, run
    }
    public skill_State ss;
    public float cooltime_origin;
    public float cooltime_current;
    public int slash_count_origin;
    public int slash_count;
    public Image img_gauge;
    public GameObject eff_sonic_slash;

    private GameManager gm;

    private void Awake()
    {
        gm = GameManager.instance;
        // These values replace any Inspector values: a 10 s cooldown and 12 hits per cast.
        cooltime_origin = 10;
        slash_count_origin = 12;
        ss = skill_State.ready;
    }
    public void Do_Skill()
    {
        if (ss == skill_State.ready && gm.player.ps == player_state.battle)
        {
            eff_sonic_slash.SetActive(true);
            gm.Play_SoundEff("Skill");
            gm.mm.Pop_Chat_Bubble("소닉 슬래쉬!!");
            slash_count = slash_count_origin;
            StartCoroutine(Cor_Skill_0());
            ss = skill_State.run;

            gm.info.total_skill++;
            gm.info.info_total_skill.text = string.Format("{0:N0}", gm.info.total_skill);
        }
    }
    IEnumerator Cor_Skill_0()
    {
        // One hit every 0.03 s scaled by time_mult, so 12 hits take about 0.36 s at a multiplier
        // of 1.
        yield return new WaitForSeconds(0.03f * gm.time_mult);
        gm.OneClick();
        slash_count--;
        // If the player switches to the move state, the hits stop early but the full cooldown
        // still starts.
        if (slash_count <= 0 || gm.player.ps == player_state.move)
        {
            ss = skill_State.cool;
            cooltime_current = cooltime_origin;
            img_gauge.gameObject.SetActive(true);
            StartCoroutine(Cor_CoolTimer());
        }
        else
        {
            StartCoroutine(Cor_Skill_0());
        }
    }
    IEnumerator Cor_CoolTimer()
    {
        yield return new WaitForSeconds(0.5f * gm.time_mult);
        cooltime_current -= 0.5f;
        // The fill drops by 0.05 each tick: 9.5 / 10 = 0.95 after the first tick, and 20 ticks
        // reach zero.
        img_gauge.fillAmount = cooltime_current / cooltime_origin;
        if (cooltime_current <= 0)
        {
            ss = skill_State.ready;
            img_gauge.gameObject.SetActive(false);
        }
        else
            StartCoroutine(Cor_CoolTimer());
    }
}
