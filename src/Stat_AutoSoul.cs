/*
 * Passive soul income. A self-restarting coroutine adds gm.autosoul_origin to gm.soul every
 * autosoul_time seconds, scaled by gm.time_mult. Levels bought with soul change that amount
 * through gm.Count_AutoSoul in Refresh. LvUp buys one level, and LvUp_Max buys as many as the
 * current soul covers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Keiwando.BigInteger;

public class Stat_AutoSoul : StatManager
{
    public GameObject obj_buy_max;
    public int autosoul_amount;
    public float autosoul_time;
    private string lvup_cost_name;
    private BigInteger lvup_cost;
    private BigInteger max_lvup_cost;
    private void Awake()
    {
        gm = GameManager.instance;
        // Count
        max_lv = 999;
        autosoul_amount = 10;
        autosoul_time = 1f;
        Load(0);
        Refresh();
        StartCoroutine(Cor_AutoSoul());
    }
    public override void Refresh()
    {
        gm.Count_AutoSoul();
        // Count_AutoSoul runs before the info text is drawn because that text shows
        // gm.autosoul_origin.
        lvup_cost = new BigInteger(gm.ep.data_auto_soul[lv].auto_soul_cost);

        gm.nc.Changer("Lv +1\n", lvup_cost, menu.txt_cost);
        menu.txt_head.text = string.Format("Lv {0} {1}", lv, item_name);
        gm.nc.Changer("1초 마다 자동소울 +", gm.autosoul_origin, menu.txt_info);
        if (lv >= max_lv)
        {
            menu.txt_cost.text = "MAX";
        }
    }
    public override void LvUp()
    {
        if (lv < max_lv)
        {
            if (gm.soul >= lvup_cost)
            {
                gm.soul -= lvup_cost;
                lv++;
                PlayerPrefs.SetInt(savename, lv);
                Refresh();
                // Switching the object off and on again re-runs its enable-time behaviour after
                // each single purchase.
                obj_buy_max.SetActive(false);
                obj_buy_max.SetActive(true);
                Buy_Sound();
            }
        }
    }
    public void LvUp_Max()
    {
        obj_buy_max.SetActive(false);
        if (lv < max_lv)
        {
            // Refresh is not called inside the loop, so each step re-reads the next cost from the
            // table. For example, 100 soul with costs 30, 40 and 50 buys two levels and leaves 30.
            // lv is saved once, after the loop.
            while (gm.soul >= lvup_cost && lv < max_lv)
            {
                gm.soul -= lvup_cost;
                lv++;
                lvup_cost = new BigInteger(gm.ep.data_auto_soul[lv].auto_soul_cost);
            }
            PlayerPrefs.SetInt(savename, lv);
            Refresh();
            Buy_Sound();
        }
    }
    IEnumerator Cor_AutoSoul()
    {
        yield return new WaitForSeconds(autosoul_time * gm.time_mult);
        gm.soul += gm.autosoul_origin;
        StartCoroutine(Cor_AutoSoul());
    }
}
