/*
 * Runs the tap battle for one scene. It holds the soul and ruby balances, works out attack,
 * critical, tap-soul, dash and drop values from levels held by the stat, relic, sword-skill and
 * artifact components, and applies each tap to the current monster. Awake loads soul and ruby from
 * PlayerPrefs, starts a loop that writes soul back every 0.2 seconds, and runs the attack and
 * tap-soul calculations. OneClick is the single hit path, driven by touch input, the Space key or
 * the auto-attack loop. Count_Attack_Power must run before the dash and critical damage values,
 * which it rebuilds from the new attack power.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using Keiwando.BigInteger;

public class GameManager : MonoBehaviour {

    public bool push_attack = false;
    public float mob_skip_chance = 0;
    public int swordsmanship_lv;
    public int crit_chance_lv;
    public int atk_lv;
    public int crit_mult_lv;
    public int tap_soul_lv;
    public int drop_soul_lv;
    public int rp_mult_lv;
    public int atk_speed_lv;

    public Arti_UnderStagePowerUp arti_understagepowerup;
    public Arti_Swordsmanship arti_swordsmanship;
    public Arti_AtkMult arti_atkmult;
    public Arti_SlavePower arti_slavepower;

    public ArtifactManager artifact_mgr;
    public KingReward king_reward;
    public RubyFly rubyfly;
    public CloudButton cloud;

    public DataManager data_mgr;
    public Buff_Time100 buff_tm100;
    public Buff_PowerUp buff_pwup;
    public CashManager cash_mgr;
    public DevManager dev_mgr;
    public Attack am;
    public RebirthManager rebirth_mgr;
    public InfoManager info;
    public MailManager mail_mgr;
    public MainManager mm;
    public SwordSkinManager skm;
    public QuestManager qm;
    public TempleManager tm;
    public SwordManager swm;
    public SwordAbilityManager sam;
    public RelicManager rm;
    public SpawnManager sm;
    public GameObject btn_atk;
    public GameObject img_cover;
    public Player player;
    /// <summary>
    /// Set in Awake to the instance that last woke, so other components reach this manager through
    /// it.
    /// </summary>
    public static GameManager instance;
    public AchievementManager ach_mgr;

    public Stat_Swordsmanship st_swordsmanship;
    public Stat_TapSoul st_tapsoul;
    public Stat_CritChance st_crit_chance;
    public Stat_CritMult st_crit_mult;
    public Stat_Atk st_atk_mult;
    public Stat_DropSoul st_drop_soul;
    public Stat_RpMult st_rp_mult;
    public Stat_AtkSpeed st_atk_speed;
    public Stat_MobSkip st_mob_skip;
    public Stat_AutoSoul st_auto_soul;

    public Stat_AtkMult st_atkmult;
    public Stat_AtkSpeed st_autoatk;
    public Stat_AutoSoul st_autosoul;
    public DialogManager dm;
    public BackGroundManager bm;

    public GameObject super_camera;
    public GameObject eff_fire;

    public ExcelParser ep;
    public NumberChanger nc;

    public GameObject monster;
    public Shake camera_shake;

    public AudioSource[] as_slash;
    public AudioSource[] as_crit;
    public AudioSource[] as_dead;
    public AudioSource as_cash;
    public AudioSource as_sound_eff;

    public Animator p_ani;
    public Animator m_ani;

    private Touch tempTouchs;
    public bool touchOn = false;
    public bool chain_click;
    private bool _is_click = false;

    /// <summary>
    /// Backing value of soul; assign through the property so the on-screen text is refreshed.
    /// </summary>
    BigInteger _soul = new BigInteger("0");

    public Text txt_ruby;
    int _ruby = 0;
    BigInteger _attack_power;

    public BigInteger attack_power_origin;
    public BigInteger tap_soul;
    public BigInteger tap_soul_origin;
    public BigInteger dash_attack_power_origin;
    public BigInteger dash_attack_power;
    public BigInteger autosoul_origin;
    public BigInteger extra_drop_soul = new BigInteger("0");
    public Text txt_big;
    public Text txt_power;
    /// <summary>
    /// Delay in seconds between automatic hits in Cor_Auto_Attack, measured in scaled time because
    /// WaitForSeconds follows Time.timeScale.
    /// </summary>
    public float atk_speed = 0;
    public Text txt_attack_time;
    public Text txt_current_speed;
    public Text txt_sword_lvup_cost;

    public Monster mob;

    /// <summary>
    /// Indices 0 to 3 of the attack animation and sword-line effect chosen in Atk_Motion.
    /// </summary>
    int rnd_motion, last_motion, cur_motion;

    /// <summary>
    /// Mirrors Time.timeScale as set by Change_Time, either 1 or 2.
    /// </summary>
    public float time_mult = 1;

    /// <summary>
    /// Whole-number multiplier applied last to attack power and tap soul; 1 leaves them unchanged.
    /// </summary>
    public int powerup_amount = 1;
    public int cheat_atk;

    /// <summary>
    /// Damage of a critical hit, rebuilt by Count_Critical_Damage each time Count_Attack_Power
    /// runs.
    /// </summary>
    public BigInteger crit_dmg;
    /// <summary>
    /// Percent on a 0 to 100 scale, compared against a roll in OneClick: 3 means a roll of 3.0 or
    /// less is a critical hit.
    /// </summary>
    public float critical_chance;
    /// <summary>
    /// Amount added to the soul attack gauge on each battle tap.
    /// </summary>
    public float soul_gauge_charge;

    void Refresh_Soul ()
    {
        nc.Changer(null, soul, txt_big);
    }
    
    /// <summary>
    /// 소울을 PlayerPrefs에 저장
    /// </summary>
    public void Save_Soul ()
    {
        // A string keeps the full BigInteger value, which PlayerPrefs' int or float slots could
        // not hold; Awake parses it back with the string constructor.
        string soul_score = soul + "";
        PlayerPrefs.SetString("soul", soul_score);
    }

    /// <summary>
    /// Saves soul, waits 0.2 seconds of scaled time, then starts a fresh copy of itself, so saving
    /// repeats for as long as this object runs coroutines.
    /// </summary>
    IEnumerator Cor_Save_Soul ()
    {
        Save_Soul();
        yield return new WaitForSeconds(0.2f);
        StartCoroutine(Cor_Save_Soul());           
    }

    private void Awake ()
    {
        instance = this;

        // 휴대폰 자동 잠금 방지
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Count_Soul 초기화
        soul = new BigInteger("0");
        // Starting values only; Count_Attack_Power and Count_Tap_Soul below replace both.
        attack_power = new BigInteger("1");
        tap_soul = new BigInteger("1");

        if (PlayerPrefs.HasKey("soul"))
        {
            string soul_score = PlayerPrefs.GetString("soul");
            // A stored soul replaces the zero, and the property setter redraws txt_big.
            soul = new BigInteger(soul_score);
        }
        else
        {
            Refresh_Soul ();
        }
        StartCoroutine(Cor_Save_Soul());

        // Both read levels from the stat, relic, sword-skill and artifact components, so the
        // results reflect whatever those hold when this Awake runs.
        Count_Attack_Power();
        Count_Tap_Soul();

        // Replaces the text that the attack_power setter wrote through nc.Changer during
        // Count_Attack_Power with this plain format.
        txt_power.text = string.Format("Atk: {0}", attack_power);

        // Going through the ruby property writes the key back and updates txt_ruby; with no key, 0
        // is stored first and then read back.
        if (PlayerPrefs.HasKey("ruby"))
        {
            ruby = PlayerPrefs.GetInt("ruby");
        }
        else
        {
            PlayerPrefs.SetInt("ruby", 0);
            ruby = PlayerPrefs.GetInt("ruby");
        }
    }

    private void Start ()
    {
        nc.Persent_Counter(soul, 10);
    }

    public bool is_click
    { 
        get { return _is_click; } 
        set
        {
            _is_click = value;

            if (is_click)
            {
            }

            if (!is_click)
            {
            }
        }        
    }
    /// <summary>
    /// Every assignment, including the += in OneClick, redraws txt_big; saving is left to the
    /// 0.2-second loop.
    /// </summary>
    public BigInteger soul
    {
        get { return _soul; }
        set
        {                        
            _soul = value;
            Refresh_Soul();
        }
    }

    /// <summary>
    /// Each assignment is stored at once and shown with group separators, for example 12345 as
    /// 12,345 under an English-style culture.
    /// </summary>
    public int ruby
    {
        get { return _ruby; }

        set
        {
            _ruby = value;
            PlayerPrefs.SetInt("ruby", ruby);
            txt_ruby.text = string.Format("{0:N0}", ruby);
        }
    }

    /// <summary>
    /// Each assignment redraws txt_power through nc.Changer with the label prefix.
    /// </summary>
    public BigInteger attack_power
    {
        get { return _attack_power; }
        set
        {
            _attack_power = value;
            nc.Changer("공격력: ", attack_power, txt_power);
        }
    }

    public void DoTest ()
    {
        Debug.Log("aaaaaaaaa");
    }

    /// <summary>
    /// 메인으로 돌아감
    /// </summary>
    public void MoveScene()
    {
        SceneManager.LoadScene("main");
    }

    void Update()
    {
        // Keeps the camera object on the player's position every frame.
        super_camera.transform.position = Player.instace.transform.position;
    }
    /// <summary>
    /// Turns touch input into hits: a touch that begins while only one finger is down calls
    /// OneClick, so two-finger input never attacks. With chain_click on, if the last touch examined
    /// is holding still, is_click is set, which blocks touch hits until that touch ends or all
    /// fingers lift. Space also calls OneClick.
    /// </summary>
    void Touch_Check ()
    {
        // touchOn reports only whether this call produced a touch hit.
        touchOn = false;
        if(Input.touchCount > 0 && is_click == false)
        {
            for (int i=0; i<Input.touchCount; i++)
            {
                tempTouchs = Input.GetTouch (i);
                if (tempTouchs.phase == TouchPhase.Began && Input.touchCount < 2)
                {
                    touchOn = true;
                    OneClick ();                    
                }
            }
            
            if(chain_click == true)
            {
                if (tempTouchs.phase == TouchPhase.Stationary && is_click == false)
                {
                    is_click = true;
                    return;
                }

                if(tempTouchs.phase == TouchPhase.Ended && is_click == true)
                {
                    is_click = false;
                    return;
                }
            }            
        }
        if(Input.touchCount == 0 && is_click == true)
        {
            is_click = false;
        }        
        if (Input.GetKeyDown(KeyCode.Space))
        {
            OneClick();
        }
            
    }

    /// <summary>
    /// Plays a random attack animation and takes its sword-line, slash and touch effects from the
    /// object pools. Motions alternate between the pairs 0–1 and 2–3: after 0 or 1 the next is 2 or
    /// 3, and otherwise 0 or 1, so no motion plays twice in a row. Because last_motion starts at 0,
    /// the first motion is 2 or 3.
    /// </summary>
    public void Atk_Motion ()
    {
        rnd_motion = UnityEngine.Random.Range(0, 4);

        if(last_motion == 0 || last_motion ==1)
        {
            rnd_motion = UnityEngine.Random.Range(2, 4);
        }
        else
        {
            rnd_motion = UnityEngine.Random.Range(0, 2);
        }

        if(rnd_motion != last_motion)
        {
            cur_motion = rnd_motion;
        }

        last_motion = cur_motion;
        string attack_name = "Attack_" + cur_motion;
        p_ani.SetTrigger(attack_name);
        // One factor between 0.9 and 1.1 multiplies the pooled effect's existing localScale on
        // both axes.
        float random_scale = UnityEngine.Random.Range(0.9f, 1.1f);

        // Each case takes its own pool and places the line at a fixed offset from the player, with
        // its own rotation.
        switch (cur_motion)
        {
            case 0:
                Eff_SwordLine eff1 = ObjectPoolManager.GetInstance().swordline_pool.PopObject() as Eff_SwordLine;
                eff1.transform.position = new Vector3(Player.instace.transform.position.x - 1.5f,-2.48f,0);
                eff1.transform.eulerAngles = new Vector3(0, 180, 30);
                eff1.transform.localScale = new Vector3(eff1.transform.localScale.x * random_scale,eff1.transform.localScale.y * random_scale, 1);
                break;

            case 1:
                Eff_SwordLine1 eff2 = ObjectPoolManager.GetInstance().swordline1_pool.PopObject() as Eff_SwordLine1;
                eff2.transform.position = new Vector3(Player.instace.transform.position.x, -2f, 0f);
                eff2.transform.eulerAngles = new Vector3(0, 180, 0);
                eff2.transform.localScale = new Vector3(eff2.transform.localScale.x * random_scale, eff2.transform.localScale.y * random_scale, 1);
                break;


            case 2:
                Eff_SwordLine2 eff3 = ObjectPoolManager.GetInstance().swordline2_pool.PopObject() as Eff_SwordLine2;
                eff3.transform.position = new Vector3(Player.instace.transform.position.x - 2.31f, -1.07f, 0f);
                eff3.transform.eulerAngles = new Vector3(0, 0, 0);
                eff3.transform.localScale = new Vector3(eff3.transform.localScale.x * random_scale, eff3.transform.localScale.y * random_scale, 1);
                break;

            case 3:
                Eff_SwordLine3 eff4 = ObjectPoolManager.GetInstance().swordline3_pool.PopObject() as Eff_SwordLine3;
                eff4.transform.position = new Vector3(Player.instace.transform.position.x - 2.78f, -2.7f, 0);
                eff4.transform.eulerAngles = new Vector3(0, 0, 0);
                eff4.transform.localScale = new Vector3(eff4.transform.localScale.x * random_scale, eff4.transform.localScale.y * random_scale, 1);
                break;
        }

        // Slash and touch effects land about 1.5 units ahead of the player, with up to 0.5 units
        // of random shift on each axis.
        Eff_Slash slash = ObjectPoolManager.GetInstance().slash_pool.PopObject() as Eff_Slash;       
        slash.transform.position = new Vector3(Player.instace.transform.position.x + 1.5f + UnityEngine.Random.Range (-0.5f, 0.5f), -2.18f + UnityEngine.Random.Range (-0.5f,0.5f),0);

        Eff_Touch eff = ObjectPoolManager.GetInstance().touch_pool.PopObject() as Eff_Touch;
        eff.transform.position = new Vector3(Player.instace.transform.position.x + 1.5f + UnityEngine.Random.Range(-0.5f, 0.5f), -2.18f + UnityEngine.Random.Range(-0.5f, 0.5f), 0);
    }

    /// <summary>
    /// 몬스터를 클릭했을때
    /// </summary>

    public void OneClick ()
    {
        // Hits only while the player is in the battle state; taps at any other time do nothing.
        if (Player.instace.ps == player_state.battle)
        {
            dev_mgr.touch_count++;

            // The damage pop-up starts with the normal attack figure, and the critical and
            // soul-attack branches overwrite its text.
            Eff_DmgPop dp = ObjectPoolManager.GetInstance().dmgpop_pool.PopObject() as Eff_DmgPop;
            dp.txt_dmg.text = string.Format("{0}", attack_power);
            nc.Changer (null, attack_power, dp.txt_dmg);

            // Against a god monster no damage is dealt and no attack motion plays, but the shake,
            // soul gain, gauge charge and counters below still apply.
            if (!player.mob.god)
            {
                // The float Range includes both ends and the test uses <=, so a critical_chance of
                // 100 always gives a critical hit.
                float rndNum = UnityEngine.Random.Range(0f, 100f);

                if (rndNum <= critical_chance)
                {
                    dp.img_critical.SetActive(true);
                    nc.Changer(null, crit_dmg, dp.txt_dmg);
                    dp.txt_dmg.color = Color.yellow;
                    dp.shake.shake = 0.2f;

                    Player.instace.mob.hp -= crit_dmg;

                    // The int overload of Range excludes 3 and returns 0 to 2, so as_crit needs at
                    // least three sources; the clip is loaded from Resources/Sounds on every
                    // critical hit.
                    int soundnum = UnityEngine.Random.Range(0, 3);
                    as_crit[soundnum].clip = Resources.Load<AudioClip>("Sounds/Crit_" + soundnum);
                    as_crit[soundnum].Play();
                    Atk_Motion();
                }
                else
                {
                    // When the soul gauge is ready, the tap fires the soul attack instead of a
                    // normal hit: the pop-up turns purple and shows attack_power * 2, then
                    // Do_Soul_Attack and the soul animation run.
                    if (SoulAttack.instace.is_ready == true)
                    {
                        Player.instace.mob.hp -= attack_power;
                        nc.Changer(null, attack_power * 2, dp.txt_dmg);
                        dp.txt_dmg.color = new Color(0.63f, 0.25f, 0.83f);

                        SoulAttack.instace.Do_Soul_Attack();

                        p_ani.SetTrigger("soulatk");
                        // Switching the effect off and then on restarts it even if it is still
                        // playing.
                        player.eff_soul_atk.SetActive(false);
                        player.eff_soul_atk.SetActive(true);
                        Play_SoundEff("SoulAtk");
                    }
                    else
                    {
                        Player.instace.mob.hp -= attack_power;

                        int soundnum = UnityEngine.Random.Range(0, 3);
                        as_slash[soundnum].clip = Resources.Load<AudioClip>("Sounds/Attack_" + soundnum);
                        as_slash[soundnum].Play();
                        Atk_Motion();
                    }
                } 
                
                               
            }

            camera_shake.shake = 0.3f;
            Player.instace.mob.m_shake.shake = 0.2f;

            // tap_soul is added through the soul property, so txt_big refreshes on every hit.
            soul += tap_soul;
            SoulAttack.instace.percent_current += soul_gauge_charge;
            qm.tap_count++;
            info.total_touch++;
            // Only the total_touch text is refreshed here; InfoManager stores the count.
            info.info_total_touch.text = string.Format("{0:N0}", info.total_touch);
        }
    }

    /// <summary>
    /// Each call starts another independent loop, so calling it twice doubles the hit rate.
    /// </summary>
    public void Start_Auto_Atk ()
    {
        StartCoroutine(Cor_Auto_Attack());
    }

    IEnumerator Cor_Auto_Attack ()
    {
        // Waits atk_speed scaled seconds, hits, then starts a new copy of itself; the battle-state
        // check happens inside OneClick.
        yield return new WaitForSeconds(atk_speed);
        OneClick();
        StartCoroutine(Cor_Auto_Attack());
    }


    /// <summary>
    /// 게임 속도 변경
    /// </summary>

    public void Change_Time ()
    {

        // The cast truncates, so only time scales of 1 and 2 toggle; any other value, such as 0.5
        // becoming 0, matches no case and leaves the speed and label unchanged.
        int temp = (int)Time.timeScale;

        switch (temp)
        {
            case 1:
                Time.timeScale = 2;
                txt_current_speed.text = "x2";
                time_mult = 2f;
                break;

            case 2:
                Time.timeScale = 1;
                txt_current_speed.text = "x1";
                time_mult = 1f;
                break;
        }
    }

    public void Clear_Data ()
    {
        // Zeroing soul first means the 0.2-second save loop, which keeps running until the scene
        // loads, writes 0 rather than the old balance after DeleteAll.
        soul = 0;
        rm.rp = 0;
        PlayerPrefs.DeleteAll();
        // first_start is the one key this method sets after the wipe, before main is reloaded.
        PlayerPrefs.SetInt("first_start", 1);
        MoveScene();
    }

    /// <summary>
    /// Builds attack power in three layers. The base is (sword_lv_amount + artifact swordsmanship
    /// lv) * swordsmanship_lv plus flat relic, sword-skill and artifact bonuses. weapon_bonus adds
    /// nc.Percent_Counter results taken on that base, and total_mult adds results taken on base +
    /// weapon_bonus. The sum is multiplied by powerup_amount, and nc.percent_answer is read right
    /// after each Percent_Counter call.
    /// </summary>
    public void Count_Attack_Power ()
    {
        // For example, an amount of 3, artifact lv 2 and swordsmanship_lv 10 give 50 before the
        // flat bonuses.
        attack_power_origin = (st_swordsmanship.sword_lv_amount + arti_swordsmanship.lv) * swordsmanship_lv;
        attack_power_origin += rm.atk_bonus; // 유물로 인한 공격력 증가
        attack_power_origin += sam.atk_bonus; // 소드스킬로 인한 공격력 증가
        attack_power_origin += arti_slavepower.arti_amount * arti_slavepower.lv; // 노예의 힘으로 인한 공격력 증가

        BigInteger weapon_bonus = new BigInteger("0");
        BigInteger total_mult = new BigInteger("0");

        // 공격력 퍼센트 증가
        nc.Percent_Counter(attack_power_origin, 5, swm.ego_sword_lv); // 검강으로 인한 공격력 증가
        weapon_bonus += nc.percent_answer;

        if (st_atk_mult.lv > 0)
        {
            nc.Percent_Counter(attack_power_origin, st_atk_mult.increase_amount, atk_lv);
            weapon_bonus += nc.percent_answer;
        }
        
        nc.Percent_Counter(attack_power_origin, 10, rm.atk_mult); // 유물로 인한 공격력 퍼센트 증가
        weapon_bonus += nc.percent_answer;

        nc.Percent_Counter(attack_power_origin, 10, sam.atk_boost); // 소드 스킬로 인한 공격력 보유력 퍼센트 증가
        weapon_bonus += nc.percent_answer;


        // all 공격 퍼센트 증가
        
        if (st_atkmult.lv > 0)
        {
            nc.Percent_Counter(attack_power_origin + weapon_bonus, st_atkmult.increase_amount, st_atkmult.lv);
            total_mult += nc.percent_answer;
        }
        if (arti_atkmult.lv > 0)
        {
            // BigInteger division truncates: with base + weapon_bonus at 1,050, arti_amount 5 and
            // lv 2, this adds 1,050 * 10 / 100 = 105.
            total_mult += (attack_power_origin + weapon_bonus) * (arti_atkmult.arti_amount * arti_atkmult.lv) / 100;
        }
        // 챕터 1), 이하의 스테이지에서 획득한 세계수 나뭇잎은 공격력을 10% 증가시킵니다.
        if (sm.monster_lv <= 200 && arti_understagepowerup.lv > 0)
        {
            total_mult += (attack_power_origin + weapon_bonus) * (arti_understagepowerup.arti_amount * arti_understagepowerup.lv) / 100;
        }
        if (cheat_atk > 0)
        {
            nc.Percent_Counter(attack_power_origin + weapon_bonus, 100, cheat_atk);
            total_mult += nc.percent_answer;
        }

        attack_power = (attack_power_origin + weapon_bonus + total_mult) * powerup_amount; // 공격력 업 상품의 보너스 곱연산
        // Dash and critical damage come from the new attack_power, so they are rebuilt after it is
        // set.
        Count_Dash_Attack_Power();
        Count_Critical_Damage();
        nc.Changer(null, attack_power, info.info_atk_power);        
    }
    /// <summary>
    /// Uses the attack base without the relic and sword-skill flat bonuses, adds three
    /// nc.Percent_Counter results taken on that base, and multiplies by powerup_amount.
    /// </summary>
    public void Count_Tap_Soul ()
    {
        BigInteger temp1 = new BigInteger("0");
        tap_soul_origin = (st_swordsmanship.sword_lv_amount + arti_swordsmanship.lv) * swordsmanship_lv;
        tap_soul_origin += arti_slavepower.arti_amount * arti_slavepower.lv; // 노예의 힘으로 인한 소울 증가
        // 소울 퍼센트 증가
        nc.Percent_Counter(tap_soul_origin, 10, rm.soul_mult); // 유물로 인한 소울 퍼센트 증가
        temp1 += nc.percent_answer;

        nc.Percent_Counter(tap_soul_origin, 20, tap_soul_lv); // 강화로 인한 소울 퍼센트 증가
        temp1 += nc.percent_answer;

        nc.Percent_Counter(tap_soul_origin, 10, sam.tap_soul); // 소드 스킬 강화로 인한 소울증가
        temp1 += nc.percent_answer;

        
        tap_soul = (tap_soul_origin + temp1) * powerup_amount;
        nc.Changer(null, tap_soul, info.info_tap_soul);
    }

    public void Count_Critical_Damage ()
    {
        // The relic term passes 10 + rm.crit_mult as its level, so critical damage has a fixed
        // part even with every level at 0, and attack_power itself is added at the end.
        nc.Percent_Counter(attack_power, 10, (10 + rm.crit_mult)); // 유물로 인한 치피증 상승
        crit_dmg = nc.percent_answer;

        nc.Percent_Counter(attack_power, 10 , crit_mult_lv); // 강화로 인한 치피증 상승
        crit_dmg += nc.percent_answer;
       
        nc.Percent_Counter(attack_power, 10, sam.crit_mult); // 소드스킬로 인한 치피증 상승
        crit_dmg += nc.percent_answer;

        crit_dmg += attack_power;
        // The label shows 10 * (20 + the three levels): all levels at 0 show 200%, and
        // crit_mult_lv 3 with the others at 0 shows 230%.
        info.info_crit_dmg.text = string.Format("{0}%", (10 * (20+ rm.crit_mult + crit_mult_lv + sam.crit_mult)));
    }

    public void Count_Critical_Chance ()
    {
        // A base of 1 plus the relic value plus 0.5 per upgrade level: crit_chance_lv 4 with no
        // relic gives 3.0, shown as 3.0%.
        critical_chance = 1;
        critical_chance += rm.crit_chance; // 유물로 인한 치확 상승
        critical_chance += crit_chance_lv * 0.5f; // 강화로 인한 치확 상승        
        info.info_crit_chance.text = string.Format("{0:N1}%", critical_chance);
    }

    public void Count_SoulAttack_Charge ()
    {
        // 5 per tap, scaled by the relic factor: with rm.soul_atk_charge at 0.2 the charge is 5 +
        // 5 * 0.2 = 6.
        soul_gauge_charge = 5; 
        soul_gauge_charge += soul_gauge_charge * rm.soul_atk_charge; // 유물로 인한 소울어택 게이지 상승
    }

    /// <summary>
    /// Both terms are taken on the drop_soul of the monster current at call time. extra_drop_soul
    /// is zeroed first, so repeated calls do not add up.
    /// </summary>
    public void Count_Drop_Soul ()
    {
        extra_drop_soul = 0;
        nc.Percent_Counter(Player.instace.mob.drop_soul, 10, drop_soul_lv); // 강화로 인한 소울 드롭 상승
        extra_drop_soul += nc.percent_answer;

        nc.Percent_Counter(Player.instace.mob.drop_soul, 10, sam.drop_soul); // 소드스킬로 인한 소울 드롭 상승
        extra_drop_soul += nc.percent_answer;
    }

    public void Count_Dash_Attack_Power ()
    {
        BigInteger temp1 = new BigInteger("0");
        // Half of attack_power, truncated: 7 gives 3.
        dash_attack_power_origin = attack_power / 2;

        nc.Percent_Counter(dash_attack_power_origin, 10, sam.dash_atk); // 소드스킬로 인한 대쉬 어텍 증가
        temp1 += nc.percent_answer;

        dash_attack_power = dash_attack_power_origin + temp1;
    }

    public void Count_AutoSoul ()
    {
        // The stat level indexes the parsed data table directly, so it must be within the table's
        // range; the produce string is parsed into a BigInteger.
        autosoul_origin = new BigInteger(ep.data_auto_soul[st_autosoul.lv].auto_soul_produce);
    }

    IEnumerator HitStop()
    {
        // Slows time to a tenth; WaitForSeconds runs on scaled time, so the 0.02-second wait lasts
        // about 0.2 real seconds before speed returns to 1.
        Time.timeScale = 0.1f;
        yield return new WaitForSeconds(0.02f);
        Time.timeScale = 1f;
    }

    public void Play_SoundEff (string sound_name)
    {
        // Loads the clip from Resources/Sounds on each call and plays it on the shared source,
        // cutting off any sound already playing there.
        as_sound_eff.clip = Resources.Load<AudioClip>("Sounds/" + sound_name);
        as_sound_eff.Play();
    }

    public void Empty_Action ()
    {
    }

}
