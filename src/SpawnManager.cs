/*
 * Drives the stage loop for a field mode and a dungeon mode. Awake restores the monster level,
 * kill count, loop flag and highest level from PlayerPrefs, and Refresh sets up the current mob
 * for that level. Mob_Dead advances progress, pays out soul and refreshes the waiting mob. Each
 * stage counts up to 10 in kill_count: the tenth spawn is a boss, and levels that are multiples of
 * ten get a named world boss. The kill_count, monster_lv and spawn_loop setters save values or
 * update UI as a side effect, and while spawn_loop is on no kills are counted, so the level does
 * not advance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Keiwando.BigInteger;
using UnityEngine.UI;

public class SpawnManager : MonoBehaviour
{
    /// <summary>
    /// gt selects the branch in Mob_Dead: field counts progress and pays soul, and dungeon loads
    /// the main scene.
    /// </summary>
    public enum game_type
    {
        field, dungeon, raid
    }
    public MobData mob_data;
    public BossInfo[] bossinfo;
    public string[] world_name;

    [SerializeField]
    private game_type _gt;
    public game_type gt
    {
        get { return _gt; }
        set { _gt = value; }
    }
    [SerializeField]
    private int _kill_count;
    public int kill_count
    {
        get { return _kill_count; }
        set {
            // The range is 1 to 10, and 10 marks the boss spawn in Refresh. Out-of-range values
            // clamp, so adding 2 to 9 stores 10 and 0 stores 1. While spawn_loop is true the value
            // is neither saved nor shown, which keeps the loop label in place.
            _kill_count = Mathf.Clamp(value, 1, 10);
            if (!spawn_loop)
            {
                PlayerPrefs.SetInt("kill_count", kill_count);
                txt_killcount.text = string.Format("{0} / 10", kill_count);
            }
        }
    }
    public Text txt_killcount;
    private int _monster_lv;
    public int monster_lv
    {
        get { return _monster_lv; }
        set {
            _monster_lv = value;
            // Each artifact unlock fires once: the lock key is checked in PlayerPrefs and then
            // written, the artifact's save key is set to 1, and its dialog starts with the
            // artifact's Refresh as the callback. At 201, attack power is recounted on every
            // assignment of 201, including the restore in Awake.
            switch (value)
            {
                case 51:
                    if (!PlayerPrefs.HasKey(gm.arti_slavepower.lockname))
                    {
                        PlayerPrefs.SetInt(gm.arti_slavepower.lockname, 1);
                        PlayerPrefs.SetInt(gm.arti_slavepower.savename, 1);
                        gm.dm.Start_Event(gm.ep.dialog_arti_belt, gm.arti_slavepower.Refresh);
                    }
                    break;
                case 101:
                    if (!PlayerPrefs.HasKey(gm.arti_swordsmanship.lockname))
                    {
                        PlayerPrefs.SetInt(gm.arti_swordsmanship.lockname, 1);
                        PlayerPrefs.SetInt(gm.arti_swordsmanship.savename, 1);
                        gm.dm.Start_Event(gm.ep.dialog_arti_book, gm.arti_swordsmanship.Refresh);
                    }
                    break;
                case 151:
                    if (!PlayerPrefs.HasKey(gm.arti_atkmult.lockname))
                    {
                        PlayerPrefs.SetInt(gm.arti_atkmult.lockname, 1);
                        PlayerPrefs.SetInt(gm.arti_atkmult.savename, 1);
                        gm.dm.Start_Event(gm.ep.dialog_arti_heart, gm.arti_atkmult.Refresh);
                    }
                    break;
                case 201:
                    if (!PlayerPrefs.HasKey(gm.arti_understagepowerup.lockname))
                    {
                        PlayerPrefs.SetInt(gm.arti_understagepowerup.lockname, 1);
                        PlayerPrefs.SetInt(gm.arti_understagepowerup.savename, 1);
                        gm.dm.Start_Event(gm.ep.dialog_arti_eye, gm.arti_understagepowerup.Refresh);
                    }
                    gm.Count_Attack_Power();
                    break;
            }
        }
    }
    public int highest_lv;
    private int spawn_loop_save;
    private bool _spawn_loop;
    public bool spawn_loop
    {
        get { return _spawn_loop; }
        set
        {
            // The backing field is set before the switch so the kill_count assignment below sees
            // the loop as on. That way it neither saves nor overwrites the label text, while the 0
            // is clamped to 1 in memory.
            _spawn_loop = value;
            switch (spawn_loop)
            {
                case false:
                    PlayerPrefs.SetInt("spawn_loop", 0);
                    break;
                case true:
                    btn_call_boss.SetActive(true);
                    txt_killcount.text = "수련중";
                    kill_count = 0;
                    PlayerPrefs.SetInt("spawn_loop", 1);
                    break;
            }
        }
    }
    public GameObject btn_call_boss;

    private GameManager gm;
    public Text txt_stage;
    public int world;
    public Monster mob;
    public world_mob_list[] wml;
    public mob_list current_mob;
    public Image img_cover;
    private int current_world = 1;
    /// <summary>
    /// Setting 9 means the next counted kill in Mob_Dead reaches 10, and a +2 skip also clamps to
    /// 10, which Refresh treats as the boss spawn.
    /// </summary>
    public void Make_Boss()
    {
        kill_count = 9;
        btn_call_boss.SetActive(false);
        spawn_loop = false;
        mob.hp = 0;
    }
    /// <summary>
    /// Turns the current mob into a dungeon boss: any visible boss timer is zeroed and hidden,
    /// world is set to 1 before gm.bm.Load_Background runs, and the mob gets a fixed hp of
    /// 999999999 and the sharkman data at scale 20. When it dies, the dungeon branch of Mob_Dead
    /// loads the main scene instead of advancing the stage.
    /// </summary>
    public void Enter_Dungeon()
    {
        if (mob.txt_boss_time.gameObject.activeSelf)
        {
            mob.boss_time = 0;
            mob.txt_boss_time.gameObject.SetActive(false);
        }
        btn_call_boss.SetActive(false);

        gt = game_type.dungeon;

        txt_stage.text = "Boss Raid";
        txt_killcount.text = "Boss";

        world = 1;
        gm.bm.Load_Background();
        mob = Player.instace.mob;
        mob.is_boss = true;
        mob.hp = new BigInteger("999999999");
        mob.hp_origin = new BigInteger("999999999");
        current_mob = mob_list.sharkman;

        mob_data.Chance_Mob_Data(current_mob, mob.m_ani);
        mob.img.transform.localScale = new Vector3(20, 20, 1);
    }
    /// <summary>
    /// On first run each key gets a default (monster_lv 0, kill_count 1, spawn_loop 0, highest_lv
    /// 0), and values are read back through the properties so their setters run. monster_lv is
    /// restored before Count_World, which derives world from it. kill_count is restored while
    /// _spawn_loop is still false, so it is saved and shown before a saved loop flag can replace
    /// the label.
    /// </summary>
    private void Awake()
    {
        gm = GameManager.instance;
        monster_lv = 0;
        if (PlayerPrefs.HasKey("monster_lv"))
        {
            monster_lv = PlayerPrefs.GetInt("monster_lv");
        }
        else
        {
            PlayerPrefs.SetInt("monster_lv", 0);
            monster_lv = PlayerPrefs.GetInt("monster_lv"); ;
        }
        Count_World();

        if (PlayerPrefs.HasKey("kill_count"))
        {
            kill_count = PlayerPrefs.GetInt("kill_count");
        }
        else
        {
            PlayerPrefs.SetInt("kill_count", 1);
            kill_count = PlayerPrefs.GetInt("kill_count"); ;
        }
        if (PlayerPrefs.HasKey("spawn_loop"))
        {
            spawn_loop_save = PlayerPrefs.GetInt("spawn_loop");
        }
        else
        {
            PlayerPrefs.SetInt("spawn_loop", 0);
            spawn_loop_save = PlayerPrefs.GetInt("spawn_loop"); ;
        }
        if (spawn_loop_save == 1)
        {
            spawn_loop = true;
        }
        else
        {
            spawn_loop = false;
        }
        if (PlayerPrefs.HasKey("highest_lv"))
        {
            highest_lv = PlayerPrefs.GetInt("highest_lv");
        }
        else { PlayerPrefs.SetInt("highest_lv", 0); }
        gm.info.info_highest_stage.text = string.Format("{0}", highest_lv);
    }
    /// <summary>
    /// Refresh reads mob, so mob is fetched from the player first; Start runs after every Awake in
    /// the scene, so the restored level and kill count are already in place.
    /// </summary>
    private void Start()
    {
        mob = Player.instace.mob;
        Refresh();
        Player.instace.ps = player_state.battle;
    }
    /// <summary>
    /// world is the zero-based ten-level band: level 25 gives 24 / 10 = 2, level 10 gives 0, and
    /// level 0 gives -1 / 10 = 0 because integer division truncates toward zero. Bands beyond the
    /// bossinfo table pick a random entry. Levels 141 to 150 are forced to 4, and levels 191 to 200
    /// to 0.
    /// </summary>
    public void Count_World()
    {
        world = (monster_lv - 1) / 10;
        if (world >= bossinfo.Length)
        {
            world = Random.Range(0, bossinfo.Length);
        }
        if (monster_lv >= 141 && monster_lv <= 150)
            world = 4;
        if (monster_lv >= 191 && monster_lv <= 200)
            world = 0;
        txt_stage.text = string.Format("스테이지 {0} {1}", monster_lv, world_name[world]);
    }
    /// <summary>
    /// Hp and drop come from the data_monster row at mob.lv, which is read back from PlayerPrefs,
    /// so callers must save monster_lv first. A kill_count of 10 makes a boss. On levels that are
    /// positive multiples of ten it uses the bossinfo entry for the current world and a 50× drop.
    /// Otherwise it uses a random mob of the world with boss hp and a 20× drop. Level 200 also
    /// swaps in the red dragon data at scale 10.5.
    /// </summary>
    public void Refresh()
    {
        Player.instace.wait_mob.god = true;
        mob.lv = PlayerPrefs.GetInt("monster_lv");
        mob.hp_origin = new BigInteger(GameManager.instance.ep.data_monster[mob.lv].hp);
        mob.hp = mob.hp_origin;
        mob.drop_soul = new BigInteger(GameManager.instance.ep.data_monster[mob.lv].drop_soul);

        if (kill_count == 10)
        {
            mob.img.transform.localScale = new Vector3(15, 15, 1);
            if (monster_lv % 10 == 0 && monster_lv > 0)
            {
                mob.hp_origin = new BigInteger(GameManager.instance.ep.data_monster[mob.lv].hp_boss);
                mob.hp = mob.hp_origin;
                mob.drop_soul *= 50;
                mob.mob_name = bossinfo[world].mob_name;
                mob.m_ani.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Monster/animator_" + bossinfo[world].mob_code);
                mob.dead_color = bossinfo[world].dead_color;
                mob.is_boss = true;
                mob.named = true;
                if (monster_lv == 200)
                {
                    current_mob = mob_list.dragon_red;
                    mob_data.Chance_Mob_Data(current_mob, mob.m_ani);
                    mob.mob_name = "베리올로스";
                    mob.img.transform.localScale = new Vector3(10.5f, 10.5f, 1);
                }
            }
            else
            {
                mob.hp_origin = new BigInteger(GameManager.instance.ep.data_monster[mob.lv].hp_boss);
                mob.hp = mob.hp_origin;
                mob.drop_soul *= 20;
                Set_Mob_Info();
                mob.is_boss = true;
            }
        }
        else
        {
            mob.txt_boss_time.gameObject.SetActive(false);
            Set_Mob_Info();
            mob.img.transform.localScale = new Vector3(10, 10, 1);
        }
        if(mob.is_boss)
            mob.txt_name.text = string.Format("Lv{0} 보스 " + mob.mob_name, mob.lv);
        else
            mob.txt_name.text = string.Format("Lv{0} " + mob.mob_name, mob.lv);
    }
    /// <summary>
    /// Random.Range with ints excludes the upper bound, so every drawn index is valid for a
    /// non-empty list.
    /// </summary>
    private void Set_Mob_Info()
    {
        int current = Random.Range(0, wml[world].mob.Length);
        current_mob = wml[world].mob[current];

        mob_data.Chance_Mob_Data(current_mob, mob.m_ani);
    }
    int dead_sound_next;
    int dead_sound_prev;
    int dead_sound;
    public void Mob_Dead()
    {
        switch (gt)
        {
            case game_type.field:
                // In loop mode kill_count is left untouched. Otherwise a chance from 0 to 100 is
                // compared with the skip percentage: at 5, about one kill in twenty counts twice.
                if (spawn_loop == false)
                {
                    float chance = Random.Range(0, 100f);
                    if (chance <= gm.mob_skip_chance)
                    {
                        kill_count += 2;
                    }
                    else
                    {
                        kill_count++;
                    }
                }

                // A boss kill advances the stage. Named bosses fade the cover in, run
                // gm.bm.Load_Background once it is opaque, and check the reward. monster_lv++ goes
                // through the setter, so artifact unlocks can fire, and kill_count goes back to 1.
                // For example, the level-30 boss adds 300 to gm.tm.cs and moves the stage to 31.
                if (Player.instace.mob.is_boss == true)
                {
                    if (Player.instace.mob.named)
                    {
                        img_cover.gameObject.SetActive(true);
                        StartCoroutine(Cor_Cover_On(gm.bm.Load_Background));
                        gm.king_reward.Check_Reward();
                    }
                    gm.tm.cs += (monster_lv * 10);
                    
                    monster_lv++;
                    PlayerPrefs.SetInt("monster_lv", monster_lv);
                    kill_count = 1;
                    if (monster_lv > highest_lv)
                    {
                        highest_lv = monster_lv;
                        PlayerPrefs.SetInt("highest_lv", highest_lv);
                        gm.info.info_highest_stage.text = string.Format("{0}", highest_lv);
                    }

                    gm.qm.boss_count++;
                    // world only changes after a named boss, meaning when leaving a level that is
                    // a multiple of ten, because Count_World recomputes the band from monster_lv.
                    if (Player.instace.mob.named)
                    {
                        Count_World();
                    }
                    txt_stage.text = string.Format("스테이지 {0} {1}", monster_lv, world_name[world]);

                    gm.info.total_boss_kill++;
                    gm.info.info_total_boss_kill.text = string.Format("{0:N0}", gm.info.total_boss_kill);
                }
                gm.qm.mob_count++;

                // The waiting mob is handed to gm.sm and refreshed only after the stage and kill
                // count above have been updated.
                gm.sm.mob = Player.instace.wait_mob;
                gm.sm.Refresh();

                gm.info.total_mob_kill++;
                gm.info.info_total_mob_kill.text = string.Format("{0:N0}", gm.info.total_mob_kill);

                // Runs on every field kill, before extra_drop_soul and the dead mob's drop_soul
                // are added.
                gm.Count_Drop_Soul();
                gm.soul += gm.extra_drop_soul;
                gm.soul += Player.instace.mob.drop_soul;
                break;
            case game_type.dungeon:
                LoadingSceneManager.LoadScene("main"); break;
        }
        // Picks one of three death sounds and redraws until it differs from the previous one, so
        // the same clip never plays twice in a row.
        dead_sound_next = Random.Range(0, 3);
        while (dead_sound_next == dead_sound_prev)
        {
            dead_sound_next = Random.Range(0, 3);
        }
        if (dead_sound_next != dead_sound_prev)
        {
            dead_sound = dead_sound_next;
        }
        dead_sound_prev = dead_sound;
        gm.as_dead[dead_sound].clip = Resources.Load<AudioClip>("Sounds/Dead_" + dead_sound);
        gm.as_dead[dead_sound].Play();
    }
    /// <summary>
    /// Raises the black cover's alpha by 0.05 per step with 0.01 s waits, about 20 steps. The
    /// callback runs while the screen is fully covered, and then the fade-out starts.
    /// </summary>
    IEnumerator Cor_Cover_On(System.Action callback)
    {
        img_cover.color = new Color(0, 0, 0, img_cover.color.a + 0.05f);
        yield return new WaitForSeconds(0.01f);
        if (img_cover.color.a >= 1)
        {
            callback();
            StartCoroutine(Cor_Cover_Off());
        }
        else
            StartCoroutine(Cor_Cover_On(callback));
    }
    /// <summary>
    /// Lowers alpha by 0.05 per step with 0.05 s waits, about one second in all, then hides the
    /// cover.
    /// </summary>
    IEnumerator Cor_Cover_Off()
    {
        img_cover.color = new Color(0, 0, 0, img_cover.color.a - 0.05f);
        yield return new WaitForSeconds(0.05f);
        if (img_cover.color.a <= 0)
        {
            img_cover.gameObject.SetActive(false);
        }
        else
            StartCoroutine(Cor_Cover_Off());
    }
}
