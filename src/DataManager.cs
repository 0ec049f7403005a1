/*
 * Defines PlayerData, the flat record that CloudButton fills and reads as JSON through
 * JsonUtility, and DataManager, whose SaveData builds a PlayerData holding only soul and stage and
 * logs it as indented JSON.
 */
using UnityEngine;

/// <summary>
/// Serializable lets JsonUtility read and write the public fields; BigInteger values such as soul,
/// rp and total_touch are kept as strings so they fit in plain fields.
/// </summary>
[System.Serializable]
public class PlayerData
{    
    public string soul;    
    public string rp;    
    public int ruby;
    public int stage;
    public int highest_stage;
    public int spawn_loop;
    public int kill_count;

    public int boss_failed;
    /// <summary>
    /// rebirth_tutorial, sword_stat_tutorial and magic_stone_tutorial hold 1 when the matching
    /// PlayerPrefs key exists and 0 otherwise.
    /// </summary>
    public int rebirth_tutorial;
    public int rebirth_count;
    public int sword_stat_tutorial;
    public int magic_stone_tutorial;

    /// <summary>
    /// The five achievement arrays are index-aligned with ach_mgr's arrays and hold 1 per
    /// achievement whose key exists.
    /// </summary>
    public int[] ach_touch;
    public int[] ach_mobkill;
    public int[] ach_quest;
    public int[] ach_rebirth;
    public int[] ach_skill;

    public string total_touch;
    public int total_mob_kill;
    public int total_boss_kill;
    public int total_skill;
    public int total_cash;
    public int total_ad_view;
    public int total_quest_clear;
    public int total_mail;
    public float total_playtime;

    public int stat_swordsmanship;
    public int stat_tapsoul;
    public int stat_crit_chance;
    public int stat_crit_mult;
    public int stat_atk_mult;
    public int stat_dropsoul;
    public int stat_rp_mult;
    public int stat_atk_speed;
    public int stat_mob_skip;
    public int stat_auto_soul;
    public int stat_atkmult;

    public int sword_lv;
    public int current_sword_skin;

    public int ms;
    public int slot_count;
    /// <summary>
    /// relic_grade and relic_type share an index, one pair per relic.
    /// </summary>
    public int[] relic_grade;
    public int[] relic_type;

    public int push_attack;
    public int potion_powerup;
    public int potion_timeup;
    public bool is_newbie_pack_buy;
    public bool is_vet_pack_buy;

    public int quest_grade;
    public int quest_kind_num;

    public int quest_tap_count;
    public int quest_mob_hunt;
    public int quest_boss_hunt;
    public int quest_play_time;
    public int quest_get_mail;
    public int quest_rebirth;

    public int[] king_reward_record;
    
    public bool arti_slavepower_open;
    public bool arti_swordsmanship_open;
    public bool arti_atkmult_open;
    public bool arti_understagepowerup_open;
    public int arti_slavepower_lv;
    public int arti_swordsmanship_lv;
    public int arti_atkmult_lv;
    public int arti_understagepowerup_lv;
}

public class DataManager : MonoBehaviour
{
    string save_string;

    GameManager gm;

    void Awake()
    {
        gm = GameManager.instance;
    }

    public void SaveData()
    {
        PlayerData data_to_save = new PlayerData();

        // soul is stored through its string form, as in CloudButton.
        data_to_save.soul = gm.soul + "";
        data_to_save.stage = gm.sm.monster_lv;
        
        Debug.Log(JsonUtility.ToJson(data_to_save, true));
    }

    public void LoadData()
    {
    }


}
