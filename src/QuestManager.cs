/*
 * Runs one active quest at a time, made of a kind and a grade that indexes that kind's goal table,
 * and keeps it in PlayerPrefs. Start calls Load_Quest, which either restores the saved kind, grade
 * and progress or rolls a new quest through Set_Quest; Quest_Select then turns the kind and grade
 * into quest_goal, the goal label and the saved kind number. Each counter property clamps to
 * quest_goal, but it saves, redraws and shows the claim button only when it matches the active
 * kind. Get_Reward pays out and rolls the next quest. Quest_Change spends rubies to reroll.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Keiwando.BigInteger;

public class QuestManager : MonoBehaviour
{
    /// <summary>
    /// Active quest kind. Load_Quest or Set_Quest overwrite any value set in the inspector before
    /// it is used.
    /// </summary>
    [SerializeField]
    quest_kind qk;
    public GameObject obj_reward;
    public GameObject obj_reward_window;
    public Text txt_percent;
    public Text txt_quest_goal;
    public Text txt_reward;
    public Image img_gauge;
    public Image img_reward_type;

    /// <summary>
    /// Goal tables indexed by quest_grade. Set_Quest draws grades 0 to 3, so each table needs at
    /// least four entries. Play-time goals are in seconds, because the label divides them by 60.
    /// </summary>
    public int[] data_tap_count;
    public int[] data_monster_hunt;
    public int[] data_boss_hunt;
    public int[] data_play_time;
    public int[] data_get_mail;
    public int[] data_rebirth;

    /// <summary>
    /// PlayerPrefs keys for each kind's progress. While a kind is active, its property setter
    /// writes to its key.
    /// </summary>
    public string tap_count_save;
    public string mob_hunt_save;
    public string boss_hunt_save;
    public string play_time_save;
    public string get_mail_save;
    public string rebirth_save;
    private GameManager gm;

    int quest_grade;
    int quest_goal;
    int quest_kind_num;
    int _tap_count;
    int _mob_count;
    int _boss_count;
    float _time_count;
    int _mail_count;
    int _rebirth_count;

    BigInteger reward;
    int reward_ruby;
    int reward_type;
    int ran_chance;
    /// <summary>
    /// Ruby price of Quest_Change.
    /// </summary>
    int cost = 20;

    float quest_percent;

    // Use this for initialization
    void Awake()
    {
        gm = GameManager.instance;
    }
    void Start()
    {
        Load_Quest();
    }

    public int tap_count
    {
        get { return _tap_count; }
        set
        {
            // Clamped to the current goal, so with quest_goal 500 a value of 520 is stored as 500
            // and -3 as 0. The clamp keeps the gauge ratio in Refresh between 0 and 1.
            _tap_count = Mathf.Clamp(value, 0, quest_goal);
            // For inactive kinds the value is still clamped and kept in memory, but it is not
            // saved and the UI does not change.
            if (qk == quest_kind.tap_count)
            {
                PlayerPrefs.SetInt(tap_count_save, tap_count);
                Refresh();
                if (tap_count >= quest_goal)
                {
                    obj_reward.SetActive(true);
                }
            }
        }
    }
    public int mob_count
    {
        get { return _mob_count; }
        set
        {
            _mob_count = Mathf.Clamp(value, 0, quest_goal);
            if (qk == quest_kind.monster_hunt)
            {
                PlayerPrefs.SetInt(mob_hunt_save, mob_count);
                Refresh();
                if (mob_count >= quest_goal)
                {
                    obj_reward.SetActive(true);
                }
            }
        }
    }
    public int boss_count
    {
        get { return _boss_count; }
        set
        {
            _boss_count = Mathf.Clamp(value, 0, quest_goal);
            if (qk == quest_kind.boss_hunt)
            {
                PlayerPrefs.SetInt(boss_hunt_save, boss_count);
                Refresh();
                if (boss_count >= quest_goal)
                {
                    obj_reward.SetActive(true);
                }
            }
        }
    }
    public float time_count
    {
        get { return _time_count; }
        set
        {
            // Also reached every second from Cor_Play_Timer. Once the timer reaches the goal, the
            // claim button appears.
            _time_count = Mathf.Clamp(value, 0, quest_goal);
            if (qk == quest_kind.play_time)
            {
                PlayerPrefs.SetFloat(play_time_save, time_count);
                Refresh();
                if (time_count >= quest_goal)
                {
                    obj_reward.SetActive(true);
                }
            }
        }
    }
    public int mail_count
    {
        get { return _mail_count; }
        set
        {
            _mail_count = Mathf.Clamp(value, 0, quest_goal);
            if (qk == quest_kind.get_mail)
            {
                PlayerPrefs.SetInt(get_mail_save, mail_count);
                Refresh();
                if (mail_count >= quest_goal)
                {
                    obj_reward.SetActive(true);
                }
            }
        }
    }
    public int rebirth_count
    {
        get { return _rebirth_count; }
        set
        {
            _rebirth_count = Mathf.Clamp(value, 0, quest_goal);
            if (qk == quest_kind.rebirth)
            {
                PlayerPrefs.SetInt(rebirth_save, rebirth_count);
                Refresh();
                if (rebirth_count >= quest_goal)
                {
                    obj_reward.SetActive(true);
                }
            }
        }
    }

    void Load_Quest()
    {
        // The grade and reward type are restored only if they were saved. Otherwise the field
        // defaults of 0 stay.
        if (PlayerPrefs.HasKey("quest_grade"))
        {
            quest_grade = PlayerPrefs.GetInt("quest_grade");
        }
        if (PlayerPrefs.HasKey("quest_reward_type"))
        {
            reward_type = PlayerPrefs.GetInt("quest_reward_type");
        }
        if (PlayerPrefs.HasKey("quest_kind_num"))
        {
            quest_kind_num = PlayerPrefs.GetInt("quest_kind_num");
            // Maps the saved number back to the enum; the numbers match the enum values. Any other
            // number leaves qk as it was.
            switch (quest_kind_num)
            {
                case 1:
                    qk = quest_kind.tap_count;
                    break;
                case 2:
                    qk = quest_kind.monster_hunt;
                    break;
                case 3:
                    qk = quest_kind.boss_hunt;
                    break;
                case 4:
                    qk = quest_kind.play_time;
                    break;
                case 5:
                    qk = quest_kind.get_mail;
                    break;
                case 6:
                    qk = quest_kind.rebirth;
                    break;
            }
            // This must run before the progress is restored below, because the setters clamp to
            // quest_goal. With quest_goal still 0, every restored count would be clamped to 0.
            Quest_Select();
            switch (quest_kind_num)
            {
                case 1:
                    tap_count = PlayerPrefs.GetInt(tap_count_save);
                    break;
                case 2:
                    mob_count = PlayerPrefs.GetInt(mob_hunt_save);
                    break;
                case 3:
                    boss_count = PlayerPrefs.GetInt(boss_hunt_save);
                    break;
                case 4:
                    time_count = PlayerPrefs.GetFloat(play_time_save);
                    break;
                case 5:
                    mail_count = PlayerPrefs.GetInt(get_mail_save);
                    break;
                case 6:
                    rebirth_count = PlayerPrefs.GetInt(rebirth_save);
                    break;
            }
        }
        else
        {
            // No saved kind means no quest has been chosen yet, so a fresh one is rolled.
            Set_Quest();
            Quest_Select();
        }
    }

    void Set_Quest()
    {
        Debug.Log("reset qeust");

        // Set all quest progress to zero.
        tap_count = 0;
        mob_count = 0;
        boss_count = 0;
        time_count = 0;
        mail_count = 0;
        rebirth_count = 0;

        // Make new quest.
        quest_grade = UnityEngine.Random.Range(0, 4);
        PlayerPrefs.SetInt("quest_grade", quest_grade);

        // GetValues returns seven values, so this draws 1 to 6 and never none. This relies on the
        // enum values staying contiguous. Rebirth quests always use grade 2.
        qk = (quest_kind)UnityEngine.Random.Range(1, System.Enum.GetValues(typeof(quest_kind)).Length);
        if (qk == quest_kind.rebirth)
        {
            quest_grade = 2;
            PlayerPrefs.SetInt("quest_grade", quest_grade);
        }
    }

    /// <summary>
    /// Set_Quest does not save the kind number; this method does. So every Set_Quest call must be
    /// followed by this one.
    /// </summary>
    void Quest_Select()
    {
        switch (qk)
        {
            case quest_kind.tap_count:
                quest_goal = data_tap_count[quest_grade];
                txt_quest_goal.text = string.Format("탭 공격 {0} 회", quest_goal);
                PlayerPrefs.SetInt("quest_kind_num", 1);
                break;

            case quest_kind.monster_hunt:
                quest_goal = data_monster_hunt[quest_grade];
                txt_quest_goal.text = string.Format("몬스터 {0} 마리 사냥", quest_goal);
                PlayerPrefs.SetInt("quest_kind_num", 2);
                break;

            case quest_kind.boss_hunt:
                quest_goal = data_boss_hunt[quest_grade];
                txt_quest_goal.text = string.Format("보스 {0} 마리 사냥", quest_goal);
                PlayerPrefs.SetInt("quest_kind_num", 3);
                break;

            case quest_kind.play_time:
                quest_goal = data_play_time[quest_grade];
                // Goals are in seconds and the label shows whole minutes, so 600 gives 10.
                // Stopping every coroutine first means a reroll or reload never runs two timers at
                // once.
                txt_quest_goal.text = string.Format("게임 {0} 분 동안 플레이", quest_goal / 60);
                PlayerPrefs.SetInt("quest_kind_num", 4);
                StopAllCoroutines();
                StartCoroutine(Cor_Play_Timer());
                break;

            case quest_kind.get_mail:
                quest_goal = data_get_mail[quest_grade];
                txt_quest_goal.text = string.Format("편지 {0} 장 받기", quest_goal);
                PlayerPrefs.SetInt("quest_kind_num", 5);
                break;

            case quest_kind.rebirth:
                quest_goal = data_rebirth[quest_grade];
                txt_quest_goal.text = string.Format("환생 {0} 회", quest_goal);
                PlayerPrefs.SetInt("quest_kind_num", 6);
                break;
        }
        Refresh();
    }

    void Count_Reward()
    {
        reward = new BigInteger("0");
        reward_ruby = 0;

        // Draws 0 to 9, so a ruby reward comes one time in ten and research points the other nine.
        ran_chance = UnityEngine.Random.Range(0, 10);
        if (ran_chance == 0)
        {
            reward_type = 1;
            PlayerPrefs.SetInt("quest_reward_type", reward_type);
            img_reward_type.sprite = Resources.Load<Sprite>("Icon/ruby");
        }
        else
        {
            reward_type = 0;
            PlayerPrefs.SetInt("quest_reward_type", reward_type);
        }

        switch (reward_type)
        {
            case 0:
                img_reward_type.sprite = Resources.Load<Sprite>("Icon/rp");
                // The amount is taken from the reward row for gm.sm.highest_lv at the current
                // grade. It is passed with txt_reward to gm.nc.Changer.
                reward = new BigInteger(gm.ep.data_quest_reward[gm.sm.highest_lv].reward_grade[quest_grade]);
                gm.nc.Changer(null, reward, txt_reward);
                break;
            case 1:
                img_reward_type.sprite = Resources.Load<Sprite>("Icon/ruby");
                // Ruby reward grows with grade: grade 0 gives 5, grade 3 gives 20, and rebirth
                // quests at grade 2 give 15.
                reward_ruby = 5 * (quest_grade + 1);
                txt_reward.text = string.Format("{0}", reward_ruby);
                break;
        }
    }

    void Refresh()
    {
        switch (qk)
        {
            case quest_kind.tap_count:
                txt_percent.text = string.Format("{0} / {1}", tap_count, quest_goal);
                quest_percent = (float)tap_count / (float)quest_goal;
                break;
            case quest_kind.monster_hunt:
                txt_percent.text = string.Format("{0} / {1}", mob_count, quest_goal);
                quest_percent = (float)mob_count / (float)quest_goal;
                break;
            case quest_kind.boss_hunt:
                txt_percent.text = string.Format("{0} / {1}", boss_count, quest_goal);
                quest_percent = (float)boss_count / (float)quest_goal;
                break;
            case quest_kind.play_time:
                // For example, time_count 125 and goal 600 show "2:05/ 10:00". The seconds part is
                // the float remainder formatted to two digits.
                txt_percent.text = string.Format("{0:0}:{1:00}/ {2}:00", (int)(time_count) / 60, (time_count % 60), quest_goal / 60);
                quest_percent = (time_count / quest_goal);
                break;
            case quest_kind.get_mail:
                txt_percent.text = string.Format("{0} / {1}", mail_count, quest_goal);
                quest_percent = (float)mail_count / (float)quest_goal;
                break;
            case quest_kind.rebirth:
                txt_percent.text = string.Format("{0} / {1}", rebirth_count, quest_goal);
                quest_percent = (float)rebirth_count / (float)quest_goal;
                break;
        }
        img_gauge.fillAmount = quest_percent;
    }

    public void Get_Reward()
    {
        // The reward is rolled when it is claimed, not when the quest is finished. Any reward_type
        // restored by Load_Quest is replaced here.
        Count_Reward();
        switch (reward_type)
        {
            case 0:
                gm.rm.rp += reward;
                break;
            case 1:
                gm.ruby += reward_ruby;
                break;
        }
        // The clear total is shown and saved here, after the payout and before the next quest is
        // rolled.
        gm.info.total_quest_clear++;
        gm.info.info_total_quest_clear.text = string.Format("{0}", gm.info.total_quest_clear);
        PlayerPrefs.SetInt("total_quest_clear", gm.info.total_quest_clear);
        obj_reward.SetActive(false);
        obj_reward_window.SetActive(true);
        // The next quest starts at once, while the reward window is still open.
        Set_Quest();
        Quest_Select();
    }

    public void Quest_Change()
    {
        // A reroll costs 20 rubies and can land on the same kind or grade again.
        if (gm.ruby >= cost)
        {
            gm.ruby -= cost;
            Set_Quest();
            Quest_Select();
        }
        else
        {
            gm.mm.Pop_Message("루비가 부족합니다");
        }
    }

    /// <summary>
    /// Each tick waits one second scaled by gm.time_mult, then adds one to the count. The coroutine
    /// starts a new copy of itself until the goal is reached. For example, a time_mult of 0.5
    /// counts one goal second every half second of real time.
    /// </summary>
    IEnumerator Cor_Play_Timer()
    {
        yield return new WaitForSeconds(1f * gm.time_mult);
        time_count++;

        if(time_count < quest_goal)
        {
            StartCoroutine(Cor_Play_Timer());
        }
    }

    /// <summary>
    /// These values are the quest_kind_num numbers saved in PlayerPrefs. Changing or reordering
    /// them would break quests already saved.
    /// </summary>
    enum quest_kind
    {
        none = 0,
        tap_count = 1,
        monster_hunt = 2,
        boss_hunt = 3,
        play_time = 4,
        get_mail = 5,
        rebirth = 6,
    }
}
