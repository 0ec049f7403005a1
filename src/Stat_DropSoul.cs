/*
 * Soul-drop upgrade paid in gm.rm.rp. Refresh stores lv in gm.drop_soul_lv and prices the next
 * level from data_rp[lv].rp_dropsoul_cost, and LvUp spends, raises and saves lv before refreshing.
 */
using UnityEngine;
using UnityEngine.UI;
using Keiwando.BigInteger;

public class Stat_DropSoul : StatManager
{
    private int increase_amount;
    private BigInteger lvup_cost;
    private void Awake()
    {
        gm = GameManager.instance;
        // Count
        max_lv = 999;
        increase_amount = 10;
        Load(0);
        Refresh();
    }
    public override void Refresh()
    {
        // No recount happens here; SpawnManager.Mob_Dead calls gm.Count_Drop_Soul on every field
        // kill.
        gm.drop_soul_lv = lv;
        lvup_cost = new BigInteger(gm.ep.data_rp[lv].rp_dropsoul_cost);

        gm.nc.Changer(null, lvup_cost, menu.txt_cost);
        menu.txt_head.text = string.Format("Lv {0} {1}", lv, item_name);
        // 10 per level, so lv 4 shows +40%.
        menu.txt_info.text = "몬스터 소울 드랍량 +" + (increase_amount * lv) + "%";
        if (lv >= max_lv)
        {
            menu.txt_cost.text = "MAX";
        }
    }
    public override void LvUp()
    {
        if (lv < max_lv)
        {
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
