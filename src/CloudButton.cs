/*
 * Moves player progress between PlayerPrefs and a cloud save through PlayCloudDataManager, using
 * PlayerData as the JSON shape. SaveData gathers values from GameManager subsystems and
 * PlayerPrefs into a PlayerData, serializes it with JsonUtility and uploads it. LoadData downloads
 * the JSON, parses it back, writes most fields into PlayerPrefs under the keys the save side reads
 * and a few straight into GameManager, then reloads the main scene. Flags travel as key presence
 * on the device and as 1 or true in the cloud data.
 */
using UnityEngine;

public class CloudButton : MonoBehaviour
{
    public GameObject obj_save_icon;
    public GameObject obj_load_window;

    /// <summary>
    /// The work happens in the callback given to LoadFromCloud, so nothing changes until the cloud
    /// data arrives as a JSON string.
    /// </summary>
    public void LoadData()
    {
        PlayCloudDataManager.Instance.LoadFromCloud((string dataToLoad) =>
        {            
            GameManager gm = GameManager.instance;

            PlayerData data_to_load = JsonUtility.FromJson<PlayerData>(dataToLoad);

            //soul

            GameManager.instance.soul = new Keiwando.BigInteger.BigInteger(data_to_load.soul);
            // Big numbers arrive as strings: soul is parsed into a BigInteger for the live value
            // and the same string is stored under the soul key, and rp below is handled the same
            // way.
            PlayerPrefs.SetString("soul", data_to_load.soul);

            GameManager.instance.rm.rp = new Keiwando.BigInteger.BigInteger(data_to_load.rp);
            PlayerPrefs.SetString("rp", data_to_load.rp);

            // ruby is set only through GameManager, unlike most fields here, which go straight to
            // PlayerPrefs.
            gm.ruby = data_to_load.ruby;

            // Stage values are written only to PlayerPrefs; the live stage manager is not touched
            // before the scene reload.
            PlayerPrefs.SetInt("monster_lv", data_to_load.stage);
            PlayerPrefs.SetInt("highest_lv", data_to_load.highest_stage);
            PlayerPrefs.SetInt("spawn_loop", data_to_load.spawn_loop);
            PlayerPrefs.SetInt("kill_count", data_to_load.kill_count);

            //script info
            if (data_to_load.boss_failed > 0)
            {
                // boss_failed is written only when positive; a zero in the cloud data leaves any
                // local key as it is.
                PlayerPrefs.SetInt("boss_failed", data_to_load.boss_failed);
            }

            if (data_to_load.rebirth_tutorial > 0)
            {
                // Tutorial flags are stored as 1 only when the cloud value is above zero,
                // mirroring SaveData, which records 1 whenever the key exists.
                PlayerPrefs.SetInt("rebirth_tutorial", 1);
            }

            PlayerPrefs.SetInt("rebirth_count", data_to_load.rebirth_count);

            if (data_to_load.sword_stat_tutorial > 0)
            {
                PlayerPrefs.SetInt("sword_stat_tutorial", 1);
            }

            if (data_to_load.magic_stone_tutorial > 0)
            {
                PlayerPrefs.SetInt("magic_stone_tutorial", 1);
            }

            //total info

            PlayerPrefs.SetString("total_touch", data_to_load.total_touch);
            // Lifetime totals go straight to their PlayerPrefs keys; total_touch, written just
            // above, stays a string because it is a BigInteger on the save side.
            PlayerPrefs.SetInt("total_mob_kill", data_to_load.total_mob_kill);
            PlayerPrefs.SetInt("total_boss_kill", data_to_load.total_boss_kill);
            PlayerPrefs.SetInt("total_skill", data_to_load.total_skill);
            PlayerPrefs.SetInt("total_cash", data_to_load.total_cash);
            PlayerPrefs.SetInt("total_ad_view", data_to_load.total_ad_view);
            PlayerPrefs.SetInt("total_quest_clear", data_to_load.total_quest_clear);
            PlayerPrefs.SetInt("total_mail", data_to_load.total_mail);
            // Play time goes under the playtime key that DevManager reads in Awake and keeps
            // updating every half second.
            PlayerPrefs.SetFloat("playtime", data_to_load.total_playtime);

            //achievement
            for (int ii = 0; ii < gm.ach_mgr.ach_touch.Length; ii++)
            {
                // The loop runs over the touch achievement count and indexes every other
                // achievement array with the same ii, so each cloud array and each ach_mgr array
                // must be at least that long. A positive entry marks the achievement's savename
                // key as 1.
                if (data_to_load.ach_touch[ii] > 0)
                {
                    PlayerPrefs.SetInt(gm.ach_mgr.ach_touch[ii].savename, 1);
                }

                if (data_to_load.ach_mobkill[ii] > 0)
                {
                    PlayerPrefs.SetInt(gm.ach_mgr.ach_kill[ii].savename, 1);
                    gm.dev_mgr.txt_debug.text += "\nL_MOB KILL REWARD_" + ii + " IS ALREADY PAID";
                }

                if (data_to_load.ach_quest[ii] > 0)
                {
                    PlayerPrefs.SetInt(gm.ach_mgr.ach_quest[ii].savename, 1);
                }

                if (data_to_load.ach_rebirth[ii] > 0)
                {
                    PlayerPrefs.SetInt(gm.ach_mgr.ach_rebirth[ii].savename, 1);
                }

                if (data_to_load.ach_skill[ii] > 0)
                {
                    PlayerPrefs.SetInt(gm.ach_mgr.ach_skill[ii].savename, 1);
                }

            }

            //stat
            PlayerPrefs.SetInt(gm.st_swordsmanship.savename, data_to_load.stat_swordsmanship);
            // Stat levels are written under each stat object's own savename, so the keys come from
            // the live objects rather than fixed strings.
            PlayerPrefs.SetInt(gm.st_tapsoul.savename, data_to_load.stat_tapsoul);
            PlayerPrefs.SetInt(gm.st_crit_chance.savename, data_to_load.stat_crit_chance);
            PlayerPrefs.SetInt(gm.st_crit_mult.savename, data_to_load.stat_crit_mult);
            PlayerPrefs.SetInt(gm.st_atk_mult.savename, data_to_load.stat_atk_mult);
            PlayerPrefs.SetInt(gm.st_drop_soul.savename, data_to_load.stat_dropsoul);
            PlayerPrefs.SetInt(gm.st_rp_mult.savename, data_to_load.stat_rp_mult);
            PlayerPrefs.SetInt(gm.st_atk_speed.savename, data_to_load.stat_atk_speed);
            PlayerPrefs.SetInt(gm.st_mob_skip.savename, data_to_load.stat_mob_skip);
            PlayerPrefs.SetInt(gm.st_autosoul.savename, data_to_load.stat_auto_soul);
            PlayerPrefs.SetInt(gm.st_atkmult.savename, data_to_load.stat_atkmult);

            //sword
            PlayerPrefs.SetInt(gm.swm.ego_sword_lv_savename, data_to_load.sword_lv);
            PlayerPrefs.SetInt("current_sword_skin", data_to_load.current_sword_skin);

            //relic
            gm.rm.ms = data_to_load.ms;
            // ms is assigned to the relic manager directly just above; slot count and each relic's
            // grade and type go to indexed keys such as relic_grade_0.
            PlayerPrefs.SetInt("slot_count", data_to_load.slot_count);
            // Indexes the cloud arrays by the local relic count, so they must hold at least
            // gm.rm.relic.Length entries.
            for (int ii = 0; ii < gm.rm.relic.Length; ii++)
            {
                PlayerPrefs.SetInt("relic_grade_" + ii, data_to_load.relic_grade[ii]);
                PlayerPrefs.SetInt("relic_type_" + ii, data_to_load.relic_type[ii]);
            }

            //shope info
            if (data_to_load.push_attack > 0)
            {
                // push_attack is only ever set to 1 here; a zero value leaves the local key
                // untouched.
                PlayerPrefs.SetInt("push_attack", 1);
            }
            // Potion counts go through each buff's ea property, so whatever that setter does with
            // the value applies here, unlike the plain PlayerPrefs writes.
            gm.buff_pwup.ea = data_to_load.potion_powerup;
            gm.buff_tm100.ea = data_to_load.potion_timeup;
            
            if (data_to_load.is_newbie_pack_buy == true)
            {
                // Pack purchases are recorded as key presence under CashManager's savenames, which
                // Refresh_Shop checks to show each pack's locker.
                PlayerPrefs.SetInt(gm.cash_mgr.newbie_pack_savename, 1);
            }

            if (data_to_load.is_vet_pack_buy == true)
            {
                PlayerPrefs.SetInt(gm.cash_mgr.vet_pack_savename, 1);
            }

            //quest
            PlayerPrefs.SetInt("quest_grade", data_to_load.quest_grade);
            // Quest progress keys come from the quest manager's save-name fields, except grade and
            // kind, which use fixed keys.
            PlayerPrefs.SetInt("quest_kind_num", data_to_load.quest_kind_num);
            PlayerPrefs.SetInt(gm.qm.tap_count_save, data_to_load.quest_tap_count);
            PlayerPrefs.SetInt(gm.qm.mob_hunt_save, data_to_load.quest_mob_hunt);
            PlayerPrefs.SetInt(gm.qm.boss_hunt_save, data_to_load.quest_boss_hunt);
            // Play time is restored as a whole number, since SaveData truncated it with an int
            // cast.
            PlayerPrefs.SetFloat(gm.qm.play_time_save, data_to_load.quest_play_time);
            PlayerPrefs.SetInt(gm.qm.get_mail_save, data_to_load.quest_get_mail);
            PlayerPrefs.SetInt(gm.qm.rebirth_save, data_to_load.quest_rebirth);

            //world reward
            for (int ii = 0; ii < data_to_load.king_reward_record.Length; ii++)
            {
                // Each record lands under the base savename with the index appended, so index 3
                // uses the base name followed by 3; the loop follows the cloud array's length,
                // which SaveData makes 50.
                PlayerPrefs.SetInt(gm.king_reward.reward_record_savename + ii, data_to_load.king_reward_record[ii]);
            }

            //artifact
            if (data_to_load.arti_slavepower_open == true)
            {
                // Artifact unlocks are stored as key presence under each lockname; false leaves
                // the local key as it is.
                PlayerPrefs.SetInt(gm.arti_slavepower.lockname, 1);
            }

            if (data_to_load.arti_swordsmanship_open == true)
            {
                PlayerPrefs.SetInt(gm.arti_swordsmanship.lockname, 1);
            }

            if (data_to_load.arti_atkmult_open == true)
            {
                PlayerPrefs.SetInt(gm.arti_atkmult.lockname, 1);
            }

            if (data_to_load.arti_understagepowerup_open == true)
            {
                PlayerPrefs.SetInt(gm.arti_understagepowerup.lockname, 1);
            }

            PlayerPrefs.SetInt(gm.arti_slavepower.savename, data_to_load.arti_slavepower_lv);
            PlayerPrefs.SetInt(gm.arti_swordsmanship.savename, data_to_load.arti_swordsmanship_lv);
            PlayerPrefs.SetInt(gm.arti_atkmult.savename, data_to_load.arti_atkmult_lv);
            PlayerPrefs.SetInt(gm.arti_understagepowerup.savename, data_to_load.arti_understagepowerup_lv);

            // All keys are written before the reload, so components that read PlayerPrefs when the
            // main scene starts, such as DevManager's play time, see the restored values.
            LoadingSceneManager.LoadScene("main");
            return;

        });
    }

    /// <summary>
    /// Calls DataManager.SaveData first, then snapshots live values and PlayerPrefs into a new
    /// PlayerData and hands its JSON to SaveToCloud; each field pairs with a key that LoadData
    /// writes back.
    /// </summary>
    public void SaveData()
    {
        GameManager gm = GameManager.instance;
        GameManager.instance.data_mgr.SaveData();

        PlayerData data_to_save = new PlayerData();

        //soul
        data_to_save.soul = GameManager.instance.soul + "";
        // Concatenating with an empty string stores soul and rp as their ToString text, the form
        // LoadData parses back into BigInteger.
        data_to_save.rp = gm.rm.rp + "";
        data_to_save.ruby = gm.ruby;
        data_to_save.stage = GameManager.instance.sm.monster_lv;
        data_to_save.highest_stage = gm.sm.highest_lv;
        data_to_save.spawn_loop = PlayerPrefs.GetInt("spawn_loop");
        data_to_save.kill_count = gm.sm.kill_count;

        //script info
        if (PlayerPrefs.HasKey("boss_failed"))
        {
            // Counters are copied only when their key exists; otherwise the field keeps its
            // default of 0.
            data_to_save.boss_failed = PlayerPrefs.GetInt("boss_failed");
        }

        if (PlayerPrefs.HasKey("rebirth_tutorial"))
        {
            data_to_save.rebirth_tutorial = 1;
        }

        if (PlayerPrefs.HasKey("rebirth_count"))
        {
            data_to_save.rebirth_count = PlayerPrefs.GetInt("rebirth_count");
        }

        if (PlayerPrefs.HasKey("sword_stat_tutorial"))
        {
            data_to_save.sword_stat_tutorial = 1;
        }

        if (PlayerPrefs.HasKey("magic_stone_tutorial"))
        {
            data_to_save.magic_stone_tutorial = 1;
        }

        //achievement
        data_to_save.ach_touch = new int[gm.ach_mgr.ach_touch.Length];
        data_to_save.ach_mobkill = new int[gm.ach_mgr.ach_touch.Length];
        data_to_save.ach_quest = new int[gm.ach_mgr.ach_touch.Length];
        data_to_save.ach_rebirth = new int[gm.ach_mgr.ach_touch.Length];
        data_to_save.ach_skill = new int[gm.ach_mgr.ach_touch.Length];
        for (int ii = 0; ii < gm.ach_mgr.ach_touch.Length; ii++)
        {
            // Each achievement is marked 1 when its savename key exists, so only key presence is
            // saved, not the stored value.
            if (PlayerPrefs.HasKey(gm.ach_mgr.ach_touch[ii].savename))
            {
                data_to_save.ach_touch[ii] = 1;
            }

            if (PlayerPrefs.HasKey(gm.ach_mgr.ach_kill[ii].savename))
            {
                data_to_save.ach_mobkill[ii] = 1;
                gm.dev_mgr.txt_debug.text += "\nMOB KILL REWARD_" + ii + " IS ALREADY PAID";
            }

            if (PlayerPrefs.HasKey(gm.ach_mgr.ach_quest[ii].savename))
            {
                data_to_save.ach_quest[ii] = 1;
            }

            if (PlayerPrefs.HasKey(gm.ach_mgr.ach_rebirth[ii].savename))
            {
                data_to_save.ach_rebirth[ii] = 1;
            }

            if (PlayerPrefs.HasKey(gm.ach_mgr.ach_skill[ii].savename))
            {
                data_to_save.ach_skill[ii] = 1;
            }
        }

        //total info
        data_to_save.total_touch = gm.info.total_touch.ToString();
        data_to_save.total_mob_kill = gm.info.total_mob_kill;
        data_to_save.total_boss_kill = gm.info.total_boss_kill;
        data_to_save.total_skill = gm.info.total_skill;
        data_to_save.total_cash = gm.info.total_cash;
        data_to_save.total_ad_view = gm.info.total_ad_view;
        data_to_save.total_quest_clear = gm.info.total_quest_clear;
        data_to_save.total_mail = gm.info.total_mail;
        // Total play time is taken from DevManager's running counter rather than from PlayerPrefs.
        data_to_save.total_playtime = gm.dev_mgr.playtime;

        //stat
        data_to_save.stat_swordsmanship = gm.st_swordsmanship.lv;
        data_to_save.stat_tapsoul = gm.st_tapsoul.lv;
        data_to_save.stat_crit_chance = gm.st_crit_chance.lv;
        data_to_save.stat_crit_mult = gm.st_crit_mult.lv;
        data_to_save.stat_atk_mult = gm.st_atk_mult.lv;
        data_to_save.stat_dropsoul = gm.st_drop_soul.lv;
        data_to_save.stat_rp_mult = gm.st_rp_mult.lv;
        data_to_save.stat_atk_speed = gm.st_atk_speed.lv;
        data_to_save.stat_mob_skip = gm.st_mob_skip.lv;
        data_to_save.stat_auto_soul = gm.st_auto_soul.lv;
        data_to_save.stat_atkmult = gm.st_atkmult.lv;

        //sword
        data_to_save.sword_lv = gm.swm.ego_sword_lv;
        // The skin is read from gm.skm, while LoadData writes it back under the fixed
        // current_sword_skin key.
        data_to_save.current_sword_skin = gm.skm.current_skin;

        //relic
        data_to_save.ms = gm.rm.ms;
        data_to_save.slot_count = gm.rm.slot_count;
        data_to_save.relic_grade = new int[gm.rm.relic.Length];
        data_to_save.relic_type = new int[gm.rm.relic.Length];
        for (int ii = 0; ii < gm.rm.relic.Length; ii++)
        {
            // Relic grade and type arrays share an index, so entry ii of each describes the same
            // relic.
            data_to_save.relic_grade[ii] = gm.rm.relic[ii].grade;
            data_to_save.relic_type[ii] = gm.rm.relic[ii].type;
        }

        //shope info
        data_to_save.push_attack = PlayerPrefs.GetInt("push_attack");
        data_to_save.potion_powerup = gm.buff_pwup.ea;
        data_to_save.potion_timeup = gm.buff_tm100.ea;
        // Pack purchases are saved as booleans from key presence, matching how Refresh_Shop
        // decides what to lock.
        data_to_save.is_newbie_pack_buy = PlayerPrefs.HasKey(gm.cash_mgr.newbie_pack_savename);
        data_to_save.is_vet_pack_buy = PlayerPrefs.HasKey(gm.cash_mgr.vet_pack_savename);

        //quest
        data_to_save.quest_grade = PlayerPrefs.GetInt("quest_grade");
        data_to_save.quest_kind_num = PlayerPrefs.GetInt("quest_kind_num");
        data_to_save.quest_tap_count = gm.qm.tap_count;
        data_to_save.quest_mob_hunt = gm.qm.mob_count;
        data_to_save.quest_boss_hunt = gm.qm.boss_count;
        data_to_save.quest_rebirth = gm.qm.rebirth_count;
        data_to_save.quest_get_mail = gm.qm.mail_count;
        // The cast drops the fraction, so 12.7 becomes 12.
        data_to_save.quest_play_time = (int)gm.qm.time_count;

        //world reward
        data_to_save.king_reward_record = new int[50];
        for (int ii = 0; ii < data_to_save.king_reward_record.Length; ii++)
        {
            // Copies the first 50 reward records, so gm.king_reward.reward_record must have at
            // least 50 entries.
            data_to_save.king_reward_record[ii] = gm.king_reward.reward_record[ii];
        }

        //artifact
        data_to_save.arti_slavepower_open = PlayerPrefs.HasKey(gm.arti_slavepower.lockname);
        // Artifact unlock flags come from lockname key presence; levels come from each artifact's
        // lv.
        data_to_save.arti_swordsmanship_open = PlayerPrefs.HasKey(gm.arti_swordsmanship.lockname);
        data_to_save.arti_atkmult_open = PlayerPrefs.HasKey(gm.arti_atkmult.lockname);
        data_to_save.arti_understagepowerup_open = PlayerPrefs.HasKey(gm.arti_understagepowerup.lockname);
        data_to_save.arti_slavepower_lv = gm.arti_slavepower.lv;
        data_to_save.arti_swordsmanship_lv = gm.arti_swordsmanship.lv;
        data_to_save.arti_atkmult_lv = gm.arti_atkmult.lv;
        data_to_save.arti_understagepowerup_lv = gm.arti_understagepowerup.lv;

        PlayCloudDataManager.Instance.SaveToCloud(JsonUtility.ToJson(data_to_save));
    }
    
    static System.Action<string> ph;
}
