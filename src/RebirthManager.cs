/*
 * Resets progress in exchange for a currency reward that is added to the relic manager's rp. Awake
 * restores the saved rebirth count and may start a one-time tutorial. Open previews the reward for
 * the current monster level. Do_Rebirth or Do_Rebirthx2 checks the requirements, hides the window
 * and fades in a cover through Cor_Cover. When the fade ends, its callback, Rebirth or Rebirthx2,
 * pays the reward, saves the count and calls Format, which clears the stage keys and reloads the
 * "main" scene.
 */
using Keiwando.BigInteger;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class RebirthManager : MonoBehaviour
{
    public Image img_cover;
    public GameObject obj_window;
    public Text txt_reward;
    BigInteger reward_rp;
    public int rebirth_count;
    GameManager gm;

    /// <summary>
    /// Minimum monster level needed to rebirth; the refusal message also shows it.
    /// </summary>
    int rebirth_min_lv = 20;
    /// <summary>
    /// Ruby price of the double-reward rebirth. Do_Rebirthx2 only checks it, and Rebirthx2 deducts
    /// it after the fade.
    /// </summary>
    int x2cost = 200;
    void Awake()
    {
        gm = GameManager.instance;

        if (PlayerPrefs.HasKey("rebirth_count"))
        {
            rebirth_count = PlayerPrefs.GetInt("rebirth_count");
            gm.info.info_rebirth_count.text = string.Format("{0}", rebirth_count);
        }

        // Each tutorial is guarded by its own PlayerPrefs flag, so it runs at most once even
        // though Awake runs again after every scene reload.
        if (rebirth_count == 1 && !PlayerPrefs.HasKey("sword_stat_tutorial"))
        {
            gm.mm.current_window = gm.mm.win_sword;
            gm.dm.Start_Event(gm.ep.dialog_sword_stat, gm.mm.Open_Window);
            PlayerPrefs.SetInt("sword_stat_tutorial", 1);
        }
        if (rebirth_count == 2 && !PlayerPrefs.HasKey("magic_stone_tutorial"))
        {
            PlayerPrefs.SetInt("magic_stone_tutorial", 1);
            gm.mm.current_window = gm.mm.win_relic;
            gm.dm.Start_Event(gm.ep.dialog_magic_stone, gm.mm.Open_Window);
            gm.rm.Open();
        }
    }

    public void Open()
    {
        obj_window.SetActive(true);

        if (gm.sm.monster_lv > 0)
        {
            // The table is zero-based while levels start at 1, so level 20 reads entry 19. Level 0
            // would have no entry and goes to the else branch instead.
            reward_rp = new BigInteger(gm.ep.data_rp[gm.sm.monster_lv - 1].rp_acc);
            // Percent_Counter leaves its result in gm.nc.percent_answer, which is added to the
            // base. The preview therefore matches what Rebirth pays.
            gm.nc.Percent_Counter(reward_rp, 20, gm.rp_mult_lv);
            reward_rp += gm.nc.percent_answer;
            gm.nc.Changer(null, reward_rp, txt_reward);
        }
        else
        {
            txt_reward.text = "0";
        }
    }

    public void Do_Rebirth()
    {
        if (gm.sm.monster_lv >= rebirth_min_lv)
        {
            obj_window.SetActive(false);
            img_cover.gameObject.SetActive(true);
            // The rebirth itself is deferred until the cover is fully opaque.
            StartCoroutine(Cor_Cover(Rebirth));
        }
        else
        {
            gm.mm.Pop_Message(rebirth_min_lv+" 스테이지 이후 환생이 가능합니다");
        }
    }

    public void Do_Rebirthx2()
    {
        if (gm.sm.monster_lv >= rebirth_min_lv)
        {
            if (gm.ruby >= x2cost)
            {
                obj_window.SetActive(false);
                img_cover.gameObject.SetActive(true);
                StartCoroutine(Cor_Cover(Rebirthx2));
            }
            else
            {
                gm.mm.Pop_Message("루비가 부족합니다");
            }
        }
        else
        {
            gm.mm.Pop_Message(rebirth_min_lv + " 스테이지 이후 환생이 가능합니다");
        }
    }

    public void Rebirth()
    {
        // Rechecked because this runs as a callback after the fade delay.
        if (gm.sm.monster_lv >= rebirth_min_lv)
        {
            reward_rp = new BigInteger(gm.ep.data_rp[gm.sm.monster_lv - 1].rp_acc);
            gm.nc.Percent_Counter(reward_rp, 20, gm.rp_mult_lv);
            reward_rp += gm.nc.percent_answer;
            gm.rm.rp += reward_rp;
            gm.rm.Save_Rp();
            rebirth_count++;
            PlayerPrefs.SetInt("rebirth_count", rebirth_count);
            Format();
        }
    }

    public void Rebirthx2()
    {
        if (gm.sm.monster_lv >= rebirth_min_lv)
        {
            // The ruby amount was checked before the fade started and is only taken here.
            gm.ruby -= x2cost;
            reward_rp = new BigInteger(gm.ep.data_rp[gm.sm.monster_lv - 1].rp_acc);
            gm.nc.Percent_Counter(reward_rp, 20, gm.rp_mult_lv);
            reward_rp += gm.nc.percent_answer;
            // Same reward as Rebirth, counted twice: a base plus bonus of 500 adds 1000.
            gm.rm.rp += reward_rp * 2;
            gm.rm.Save_Rp();
            rebirth_count++;
            PlayerPrefs.SetInt("rebirth_count", rebirth_count);
            Format();
        }
    }

    void Format()
    {
        // All resets, including the rebirth counter on gm.qm, are written before the scene load at
        // the end.
        gm.info.Save();
        gm.soul = 0;
        gm.Save_Soul();
        PlayerPrefs.SetInt("monster_lv", 0);
        PlayerPrefs.SetInt("spawn_loop", 0);
        PlayerPrefs.SetInt("kill_count", 1);
        PlayerPrefs.SetInt("swordsmanship_lv", 1);
        PlayerPrefs.SetInt("stat_auto_soul_lv", 0);
        gm.qm.rebirth_count++;
        LoadingSceneManager.LoadScene("main");
    }

    IEnumerator Cor_Cover(System.Action callback)
    {
        // Each step forces the color to white, raises alpha by 0.05 and waits 0.05 s. From zero
        // alpha that takes about twenty steps, roughly one second.
        img_cover.color = new Color(1, 1, 1, img_cover.color.a + 0.05f);
        yield return new WaitForSeconds(0.05f);
        if (img_cover.color.a >= 1)
        {
            callback();
        }
        else
        {
            // Each step starts a fresh coroutine instead of looping, until alpha reaches 1 and the
            // callback runs.
            StartCoroutine(Cor_Cover(callback));
        }
    }
}
