/*
 * Critical-chance upgrade bought with gm.rm.rp and capped at 50 levels. Refresh stores lv in
 * gm.crit_chance_lv, recomputes the chance, and prices the next level from
 * data_rp[lv].rp_crit_cost.
 */
using UnityEngine;
using UnityEngine.UI;
using Keiwando.BigInteger;

public class Stat_CritChance : StatManager
{
    public float crit_lv_amount;
    private string lvup_cost_name;
    private BigInteger lvup_cost;
    private void Awake()
    {
        gm = GameManager.instance;
        // Count
        crit_lv_amount = 0.5f;
        max_lv = 50;
        Load(0);
        Refresh();
    }
    public override void Refresh()
    {
        gm.crit_chance_lv = lv;
        gm.Count_Critical_Chance();
        lvup_cost = new BigInteger(gm.ep.data_rp[lv].rp_crit_cost);

        gm.nc.Changer(null, lvup_cost, menu.txt_cost);
        menu.txt_head.text = string.Format("Lv {0} {1}", lv, item_name);
        // 0.5 per level: lv 3 shows +1.5%, and the cap of 50 shows +25%.
        menu.txt_info.text = "크리티컬 확률 +" + (crit_lv_amount * lv) + "%";
        if (lv >= max_lv)
        {
            menu.txt_cost.text = "MAX";
        }
    }
    public override void LvUp()
    {
        if (lv < max_lv)
        {
            // Nothing is spent when funds fall short, and nothing when the cap is reached.
            if (gm.rm.rp >= lvup_cost)
            {
                gm.rm.rp -= lvup_cost;
                lv++;
                PlayerPrefs.SetInt(savename, lv);
                Refresh();
                Buy_Sound();
            }
        }
    }
}
