/*
 * Ruby-priced upgrade capped at 100 levels. Refresh stores lv in gm.rp_mult_lv, and the menu shows
 * 20 per level, so lv 10 shows +200%.
 */
using UnityEngine;
using UnityEngine.UI;
using Keiwando.BigInteger;

public class Stat_RpMult : StatManager
{
    private int increase_amount;
    private int lvup_cost;

    private void Awake()
    {
        gm = GameManager.instance;
        // Count
        max_lv = 100;
        increase_amount = 20;
        Load(0);
        Refresh();
    }
    public override void Refresh()
    {
        gm.rp_mult_lv = lv;

        // The cost grows by 50 per level: lv 0 costs 200, lv 10 costs 700, and lv 99 costs 5150.
        lvup_cost = 200 + (lv * 50);
        menu.txt_cost.text = string.Format("{0}", lvup_cost);
        menu.txt_head.text = string.Format("Lv {0} {1}", lv, item_name);
        menu.txt_info.text = "환생시 RP 획득량 +" + (increase_amount * lv) + "%";
        if (lv >= max_lv)
        {
            menu.txt_cost.text = "MAX";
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
