/*
 * An upgrade that raises touch-soul gain by 20% per level, up to level 999. Awake loads the level
 * and refreshes the display. Each paid LvUp spends rp, saves the new level, refreshes and plays
 * the buy sound.
 */
using UnityEngine;
using UnityEngine.UI;
using Keiwando.BigInteger;

public class Stat_TapSoul : StatManager
{
    private int increase_amount;
    private BigInteger lvup_cost;
    private void Awake()
    {
        gm = GameManager.instance;
        // Count
        max_lv = 999;
        increase_amount = 20;
        Load(0);
        Refresh();
    }
    public override void Refresh()
    {
        gm.tap_soul_lv = lv;
        gm.Count_Tap_Soul();
        // The cost is the data_rp row at the current level, so at level 999 the table needs 1000
        // rows.
        lvup_cost = new BigInteger(gm.ep.data_rp[lv].rp_tapsoul_cost);

        gm.nc.Changer(null, lvup_cost, menu.txt_cost);
        menu.txt_head.text = string.Format("Lv {0} {1}", lv, item_name);
        // For example, level 3 shows "+60%".
        menu.txt_info.text = "터치 소울 획득량 +" + (increase_amount * lv) + "%";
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
