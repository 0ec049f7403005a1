/*
 * Keeps lifetime play counters and fills the statistics panel. Awake sets the Korean label texts
 * and loads each counter that has a PlayerPrefs key, showing it in its value text; GameManager
 * writes the touch count and the attack, critical and tap-soul texts directly. The touch, mob
 * kill, boss kill and skill counters are written back on pause, on quit and through Save, and
 * quitting also sends a player_data analytics event.
 */
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using Keiwando.BigInteger;

public class InfoManager : MonoBehaviour {

    /// <summary>
    /// A BigInteger so the count can exceed int range; it is saved and loaded as a decimal string
    /// under total_touch.
    /// </summary>
    public BigInteger total_touch;
    public int total_mob_kill;
    public int total_boss_kill;
    public int total_skill;
    /// <summary>
    /// Loaded in Awake without a display text; like the ad, quest and mail counts, this class reads
    /// it but does not store it.
    /// </summary>
    public int total_cash;
    public int total_ad_view;
    public int total_quest_clear;
    public int total_mail;

    public Text name_highest_stage;
    public Text info_highest_stage;
    public Text name_atk_power;
    public Text info_atk_power;
    public Text name_crit_chance;
    public Text info_crit_chance;
    public Text name_crit_dmg;
    public Text info_crit_dmg;
    public Text name_tap_soul;
    public Text info_tap_soul;
    public Text name_rebirth_count;
    public Text info_rebirth_count;
    public Text name_total_touch;
    public Text info_total_touch;
    public Text name_total_mob_kill;
    public Text info_total_mob_kill;
    public Text name_total_boss_kill;
    public Text info_total_boss_kill;
    public Text name_total_skill;
    public Text info_total_skill;
    public Text name_total_ad_view;
    public Text info_total_ad_view;
    public Text name_total_play_time;
    public Text info_total_play_time;
    public Text name_total_quest_clear;
    public Text info_total_quest_clear;
    public Text name_total_mail;
    public Text info_total_mail;

    // Use this for initialization
    void Awake () {
        name_highest_stage.text = "최고 도달 스테이지";
        name_atk_power.text = "공격력";
        name_crit_chance.text = "치명타 확률";
        name_crit_dmg.text = "치명타 피해";
        name_tap_soul.text = "터치당 획득 소울";
        name_rebirth_count.text = "회귀 횟수";
        name_total_touch.text = "공격 횟수";
        name_total_mob_kill.text = "처치한 몬스터";
        name_total_boss_kill.text = "처치한 보스";
        name_total_skill.text = "스킬 사용";
        name_total_ad_view.text = "이세계 영상 시청";
        name_total_play_time.text = "이세계에 머문 시간";
        name_total_quest_clear.text = "완료한 퀘스트";
        name_total_mail.text = "받은 편지";

        // Set to zero first so that with no saved key, GameManager's increments still start from a
        // valid value.
        total_touch = new BigInteger("0");
        if(PlayerPrefs.HasKey ("total_touch"))
        {
            total_touch = new BigInteger(PlayerPrefs.GetString("total_touch"));
            info_total_touch.text = string.Format("{0:N0}", total_touch);
        }
        if(PlayerPrefs.HasKey("total_mob_kill"))
        {
            total_mob_kill = PlayerPrefs.GetInt("total_mob_kill");
            info_total_mob_kill.text = string.Format("{0:N0}", total_mob_kill);
        }
        if (PlayerPrefs.HasKey("total_boss_kill"))
        {
            total_boss_kill = PlayerPrefs.GetInt("total_boss_kill");
            info_total_boss_kill.text = string.Format("{0:N0}", total_boss_kill);
        }
        if (PlayerPrefs.HasKey("total_skill"))
        {
            total_skill = PlayerPrefs.GetInt("total_skill");
            info_total_skill.text = string.Format("{0:N0}", total_skill);
        }
        if (PlayerPrefs.HasKey("total_cash"))
        {
            total_cash = PlayerPrefs.GetInt("total_cash");
        }
        if (PlayerPrefs.HasKey("total_ad_view"))
        {
            total_ad_view = PlayerPrefs.GetInt("total_ad_view");
            // These three use plain {0} formatting, without group separators.
            info_total_ad_view.text = string.Format("{0}", total_ad_view);
        }
        if (PlayerPrefs.HasKey("total_quest_clear"))
        {
            total_quest_clear = PlayerPrefs.GetInt("total_quest_clear");
            info_total_quest_clear.text = string.Format("{0}", total_quest_clear);
        }
        if (PlayerPrefs.HasKey("total_mail"))
        {
            total_mail = PlayerPrefs.GetInt("total_mail");
            info_total_mail.text = string.Format("{0}", total_mail);
        }
    }

    /// <summary>
    /// Unity sends this when the app pauses or resumes, so the counters are stored before a
    /// suspended app can be closed.
    /// </summary>
    private void OnApplicationPause ()
    {
        PlayerPrefs.SetString("total_touch", total_touch + "");
        PlayerPrefs.SetInt("total_mob_kill", total_mob_kill);
        PlayerPrefs.SetInt("total_boss_kill", total_boss_kill);
        PlayerPrefs.SetInt("total_skill", total_skill);
    }

    private void OnApplicationQuit()
    {
        PlayerPrefs.SetString("total_touch", total_touch + "");
        PlayerPrefs.SetInt("total_mob_kill", total_mob_kill);
        PlayerPrefs.SetInt("total_boss_kill", total_boss_kill);
        PlayerPrefs.SetInt("total_skill", total_skill);

        // 앱 종료시 애널리틱스에 플레이어 데이터를 전송함
        string event_name = "player_data";
        Dictionary<string, object> bm_data = new Dictionary<string, object>();
        // Reads the spawn, sword and dev managers through GameManager.instance, so those must
        // still exist when quit runs; play_time is sent divided by 60.
        bm_data.Add("stage", GameManager.instance.sm.highest_lv);
        bm_data.Add("sword_lv", GameManager.instance.swm.ego_sword_lv);
        bm_data.Add("play_time", (GameManager.instance.dev_mgr.playtime) / 60f);
        UnityEngine.Analytics.Analytics.CustomEvent(event_name, bm_data);
    }

    /// <summary>
    /// Makes the same writes as the pause and quit handlers, for callers that want an immediate
    /// save.
    /// </summary>
    public void Save()
    {
        PlayerPrefs.SetString("total_touch", total_touch + "");
        PlayerPrefs.SetInt("total_mob_kill", total_mob_kill);
        PlayerPrefs.SetInt("total_boss_kill", total_boss_kill);
        PlayerPrefs.SetInt("total_skill", total_skill);
    }
}
