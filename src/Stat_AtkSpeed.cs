/*
 * Attack-speed upgrade at a flat 120 rubies per level, capped at 20 levels. Refresh turns lv into
 * the auto-attack interval stored in gm.atk_speed, and LvUp spends, raises and saves lv before
 * refreshing.
 */
using UnityEngine;
using Keiwando.BigInteger;

public class Stat_AtkSpeed : StatManager
{
    private float increase_amount;
    private int lvup_cost;
    public GameObject obj_wind_dragon_soul_locker;

    private void Awake()
    {
        gm = GameManager.instance;
        // Count
        max_lv = 20;
        lvup_cost = 120;
        increase_amount = 0.5f;
        Load(0);
        Refresh();
        // Started after Refresh so gm.atk_speed already holds the restored interval.
        gm.Start_Auto_Atk();
    }
    public override void Refresh()
    {
        gm.atk_speed_lv = lv;
        // Each level takes 0.5 s off: lv 0 gives 10.25 s and the cap of 20 gives 0.25 s.
        gm.atk_speed = 10.25f - (lv * increase_amount);
        menu.txt_cost.text = string.Format("{0}", lvup_cost);
        menu.txt_head.text = string.Format("Lv {0} {1}", lv, item_name);
        menu.txt_info.text = string.Format("{0:N2}초 마다 자동공격", gm.atk_speed);
        if (lv >= max_lv)
        {
            menu.txt_cost.text = "MAX";
            obj_wind_dragon_soul_locker.SetActive(true);
        }
    }
    public override void LvUp()
    {
        if (lv < max_lv)
        {
            if (gm.ruby >= lvup_cost)
            {
                gm.ruby -= lvup_cost;
                lv++;
                PlayerPrefs.SetInt(savename, lv);
                Refresh();
                Buy_Sound();
            }
        }
    }
}
