/*
 * Developer menu whose button handlers change GameManager state directly, some also writing the
 * new value to PlayerPrefs and calling refresh methods so the change shows at once.
 */
using UnityEngine;

public class Cheat : MonoBehaviour
{
    public GameObject obj_cheat_ui;

    GameManager gm;

    void Awake()
    {
        gm = GameManager.instance;
    }

    void OnEnable()
    {

    }

    public void Open_Window()
    {
        // Toggles the cheat panel: shown if hidden, hidden if shown.
        if (obj_cheat_ui.activeSelf == false)
        {
            obj_cheat_ui.SetActive(true);
        }
        else if(obj_cheat_ui.activeSelf == true)
        {
            obj_cheat_ui.SetActive(false);
        }
    }

    public void Cheat_Stage_Jump()
    {
        // The compound assignment raises monster_lv by 10 in place, and its result is what gets
        // saved before the stage, world count and background are recomputed from it.
        PlayerPrefs.SetInt("monster_lv", gm.sm.monster_lv += 10);
        gm.sm.Refresh();
        gm.sm.Count_World();
        gm.bm.Load_Background();
    }

    public void Cheat_Atk_x1000()
    {
        gm.cheat_atk += 100;
        gm.Count_Attack_Power();
    }

    public void Cheat_Atk_x10000()
    {
        gm.cheat_atk += 100000;
        gm.Count_Attack_Power();
    }

    public void Cheat_MS()
    {
        gm.rm.ms += 100000;
    }

    public void Cheat_Soul_1000()
    {
        gm.soul = 0;
    }

    public void Cheat_Soul_100000()
    {
        gm.soul += new Keiwando.BigInteger.BigInteger("1000000000000000000000");
    }

    public void cheat_rp_1000()
    {
        gm.rm.rp += 100000000;
    }

    public void Cheat_Ruby()
    {
        gm.ruby += 100000;
    }

    public void Cheat_Kill()
    {
        gm.info.total_mob_kill += 100000000;
        PlayerPrefs.SetInt("total_mob_kill", gm.info.total_mob_kill);
    }

    public void Cheat_Touch()
    {
        gm.info.total_touch += new Keiwando.BigInteger.BigInteger("100000000000000000");
        // The BigInteger total is persisted as its string form, the same form CloudButton writes
        // under total_touch.
        PlayerPrefs.SetString("total_touch", gm.info.total_touch.ToString());
    }

    public void Cheat_Push_Attack()
    {
        PlayerPrefs.SetInt("push_attack", 1);
        gm.push_attack = true;
        gm.am.Load();
    }
}
