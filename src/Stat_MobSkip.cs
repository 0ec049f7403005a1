/*
 * Ruby-priced upgrade whose level is used directly as gm.mob_skip_chance. SpawnManager.Mob_Dead
 * rolls against that percentage to count a field kill twice.
 */
using UnityEngine;
using UnityEngine.UI;
using Keiwando.BigInteger;

public class Stat_MobSkip : StatManager
{
    private float increase_amount;
    private int lvup_cost;

    private void Awake()
    {
        gm = GameManager.instance;
        // Count
        max_lv = 50;
        increase_amount = 1f;
        Load(0);
        Refresh();
    }
    public override void Refresh()
    {
        gm.mob_skip_chance = lv;

        // The cost grows by 100 per level: lv 0 costs 200 and lv 49 costs 5100. The cap of 50
        // gives a 50% skip chance.
        lvup_cost = 200 + (lv * 100);
        menu.txt_cost.text = string.Format("{0}", lvup_cost);
        menu.txt_head.text = string.Format("Lv {0} {1}", lv, item_name);
        menu.txt_info.text = "몬스터 건너뛰기 확률 " + gm.mob_skip_chance + "%";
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
