/*
 * Drives the hero's dash-and-strike loop against the current mob. Setting ps to move resets the
 * mob's hp, starts Cor_Move_Action to dash beside it and plays a dash animation. On arrival,
 * Dash_Attack deals damage and pops pooled effects, then ps becomes battle unless mob was
 * replaced. Awake registers this object with GameManager, which the class reads through gm.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
    [SerializeField]
    private int _kill_count;
    public Text txt_killcount;
    public int kill_count
    {
        set
        {
            _kill_count = value;
            // Every assignment rewrites the label as "count / 10", so a count of 3 shows "3 / 10".
            txt_killcount.text = string.Format("{0} / 10", kill_count);
        }
        get { return _kill_count; }
    }

    public Monster void_mob;
    public Monster wait_mob;
    public Monster mob;
    public Vector3 battle_position;
    public Vector3 pp;
    float player_mob_distance = 2.5f;
    public GameObject eff_dust;
    public GameObject eff_sonic;
    public GameObject obj_sword;
    public GameObject obj_helmet;
    public ParticleSystem eff_shadow;
    public Animator shadow;
    public GameObject eff_soul_atk;
    public GameObject[] eff_dash_slash;
    public GameObject eff_spike;

    public static Player instace;
    int dash_num;

    GameManager gm;
    private void Awake()
    {
        // Needs GameManager.instance to be set already when this Awake runs.
        instace = this;
        gm = GameManager.instance;
        gm.player = instace;
    }

    [SerializeField]
    private player_state _ps;
    public player_state ps
    {
        set
        {
            _ps = value;

            switch (ps)
            {
                case player_state.battle:
                    gm.mob.obj_monster_info.SetActive(true);
                    gm.p_ani.SetTrigger("Stand");
                    // The boss timer starts only when the mob is a boss and monster_lv is at or
                    // above highest_lv.
                    if (mob.is_boss && gm.sm.monster_lv>=gm.sm.highest_lv)
                    {
                        if(mob.named)
                        {
                            mob.Run_Boss_Timer();
                        }
                        else
                        {
                            mob.Run_Boss_Timer();
                        }
                        
                    }
                    break;
                case player_state.move:
                    mob.hp = mob.hp_origin;
                    gm.mob.obj_monster_info.SetActive(false);
                    eff_shadow.Play();
                    // Stopping coroutines first keeps a single dash loop running if move is set
                    // again in the middle of a dash.
                    StopAllCoroutines();
                    StartCoroutine(Cor_Move_Action());
                    Dash_Motion();
                    obj_sword.transform.localPosition = new Vector3(-1.75f, -2.12f, 0);
                    obj_sword.transform.eulerAngles = new Vector3(0, 0, -90);
                    break;
            }
        }
        get { return _ps; }
    }


    IEnumerator Cor_Move_Action()
    {
        // The hero stops player_mob_distance left of the mob, with y and z at zero. For example, a
        // mob at x 10 gives a target x of 7.5.
        battle_position = new Vector3(mob.transform.position.x - player_mob_distance, 0, 0);
        float dash_speed = 45;
        // Moves at most 45 units a second each frame. MoveTowards lands exactly on the target, so
        // the equality check below ends the loop.
        transform.position = Vector3.MoveTowards(transform.position, battle_position, Time.deltaTime * dash_speed);
        gm.bm.Block_Move();

        yield return new WaitForEndOfFrame();
        if (transform.position != battle_position)
        {
            StartCoroutine(Cor_Move_Action());
        }
        else
        {
            Monster m_lastmon = mob;
            Dash_Attack();
            // If Dash_Attack left mob pointing at another monster, the state is not switched to
            // battle.
            if (mob != m_lastmon)
            {
                Debug.Log("One Hit Dead");
            }
            else
            {
                ps = player_state.battle;
            }
        }

    }

    IEnumerator Cor_Chain_Move()
    {
        yield return new WaitForSeconds(5);
        Debug.Log("Do Chain Move");
        // The value none matches no case in the setter, so only the move branch does work.
        ps = player_state.none;
        ps = player_state.move;
    }

    public void Make_Default()
    {
        transform.position = new Vector3(0, 0, 0);
        mob.transform.position = new Vector3(transform.position.x + 2, 0, 0);
        wait_mob.transform.position = new Vector3(transform.position.x + 12, 0, 0);

        Vector3 first_block = gm.bm.floor_block[0].transform.position;
        for (int i = 0; i < gm.bm.floor_block.Length; i++)
        {
            // Blocks sit 3 units apart starting at x -12, so index 8 lands at 12 and becomes
            // first_block, which needs at least nine blocks. The walls below follow the same
            // scheme, 8 apart from -16, with index 4 at 16.
            int blockposx = -12 + 3 * i;
            gm.bm.floor_block[i].transform.position = new Vector3(blockposx, first_block.y, first_block.z);
        }
        gm.bm.first_block = gm.bm.floor_block[8];
        gm.bm.last_block = gm.bm.floor_block[0];

        Vector3 first_wall = gm.bm.wall[0].transform.position;
        for (int i = 0; i < gm.bm.wall.Length; i++)
        {
            int blockposx = -16 + 8 * i;
            gm.bm.wall[i].transform.position = new Vector3(blockposx, first_wall.y, first_wall.z);
        }
        gm.bm.first_wall = gm.bm.wall[4];
        gm.bm.last_wall = gm.bm.wall[0];
    }

    void Dash_Attack()
    {
        mob.god = false;
        mob.hp -= gm.dash_attack_power;

        Eff_Slash es = ObjectPoolManager.GetInstance().slash_pool.PopObject() as Eff_Slash;
        // The slash and touch effects appear one unit ahead of the hero at a fixed height.
        es.transform.position = new Vector3(instace.transform.position.x + 1, -2.18f, 0);
        Eff_Touch et = ObjectPoolManager.GetInstance().touch_pool.PopObject() as Eff_Touch;
        et.transform.position = new Vector3(instace.transform.position.x + 1, -2.18f, 0);
        Eff_DmgPop ed = ObjectPoolManager.GetInstance().dmgpop_pool.PopObject() as Eff_DmgPop;
        gm.nc.Changer(null, gm.dash_attack_power, ed.txt_dmg);
        Eff_SwordLine1 esl1 = ObjectPoolManager.GetInstance().swordline1_pool.PopObject() as Eff_SwordLine1;
        esl1.transform.position = new Vector3(instace.transform.position.x, -2, 0);
        // A 180 degree turn about y mirrors the sword line.
        esl1.transform.eulerAngles = new Vector3(0, 180, 0);

        gm.camera_shake.shake = 0.3f;
        gm.qm.tap_count++;
    }
    int dash_next = 0, dash_prev = 0, dash_current = 0;
    void Dash_Motion()
    {
        dash_next = Random.Range(0, 2);
        // Random.Range with int bounds returns 0 or 1, so dash_current flips each call. Starting
        // from dash_prev of 0, the triggers run Dash_1, then Dash_0, then Dash_1.
        while (dash_next == dash_prev)
        {
            dash_next = Random.Range(0, 2);
        }
        if (dash_next != dash_prev)
            dash_current = dash_next;
        dash_prev = dash_current;

        gm.p_ani.SetTrigger("Dash_" + dash_current);
        // Turning the slash off and on restarts it even if it is still active.
        eff_dash_slash[dash_current].SetActive(false);
        eff_dash_slash[dash_current].SetActive(true);
    }
}

public enum player_state
{
    none, idle, move, battle
}
