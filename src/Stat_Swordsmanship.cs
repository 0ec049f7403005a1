/*
 * Soul-priced sword upgrade whose cost for each level comes from data_soul[lv].sword_lvup_cost, a
 * Soul row. Refresh writes lv to gm.swordsmanship_lv and recomputes attack power, tap soul and
 * critical damage. LvUp buys one level and LvUp_Max buys as many as the current soul allows. Load
 * is called with 1 here, where the other stat classes shown pass 0.
 */
using UnityEngine;
using UnityEngine.UI;
using Keiwando.BigInteger;

public class Stat_Swordsmanship : StatManager
{
    public GameObject obj_buy_max;
    public int sword_lv_amount;
    private string lvup_cost_name;
    private BigInteger lvup_cost;
    private BigInteger max_lvup_cost;
    private void Awake()
    {
        gm = GameManager.instance;
        // Count
        max_lv = 999;
        sword_lv_amount = 10;
        Load(1);
        Refresh();
    }
    public override void Refresh()
    {
        gm.swordsmanship_lv = lv;
        gm.Count_Attack_Power();
        gm.Count_Tap_Soul();
        gm.Count_Critical_Damage();
        lvup_cost_name = gm.ep.data_soul[lv].sword_lvup_cost;
        lvup_cost = new BigInteger(lvup_cost_name);

        gm.nc.Changer("Lv +1\n", lvup_cost, menu.txt_cost);
        menu.txt_head.text = string.Format("Lv {0} {1}", lv, item_name);
        // The shown bonus adds the swordsmanship artifact's level to the base 10 per level, so
        // artifact lv 2 with lv 5 gives (10 + 2) × 5 = 60.
        gm.nc.Changer("공격력/터치소울 +", (sword_lv_amount+gm.arti_swordsmanship.lv) * lv, menu.txt_info);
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
            // Here lv is saved on every step and the next cost re-read from the table, since
            // Refresh only runs after the loop.
            while (gm.soul >= lvup_cost && lv < max_lv)
            {
                gm.soul -= lvup_cost;
                lv++;
                PlayerPrefs.SetInt(savename, lv);
                lvup_cost = new BigInteger(gm.ep.data_soul[lv].sword_lvup_cost);
            }
            Refresh();
            Buy_Sound();
        }
    }
}
