/*
 * Manages relic slots and two currencies. rp is a BigInteger saved as text every half second and
 * on demand, and ms is an int saved on every assignment. Every slot change follows the same order:
 * write the slot's grade and type keys to PlayerPrefs, then call Load_Relic. Load_Relic rebuilds
 * every slot from those keys, reselects the current slot while the window is open, and calls
 * Count_Relic_Stat, which sums the bonuses and makes the game manager recount. Box openings,
 * reforges and upgrades first play a timed shake in a coroutine and only then change the slot.
 */
using Keiwando.BigInteger;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RelicManager : MonoBehaviour
{
    public Image img_icon;
    public Text txt_name;
    public Text txt_grade;
    public Text txt_info;
    public Text txt_Upgrade_cost;
    public Text txt_reforge_cost;
    public Text txt_sell_reward;
    public Text txt_rp;
    public Text txt_ms;

    public Text txt_slot_cost;

    public Text txt_popup_info;
    public Text txt_get_ms;

    public GameObject obj_relic;
    public GameObject obj_info;
    public GameObject obj_open;
    public GameObject obj_shop;
    public GameObject obj_get_ms;
    public GameObject obj_check;
    public GameObject obj_upgrade;
    public GameObject win_reforge;
    public GameObject win_sell;
    public GameObject win_upgrade;
    public GameObject msg_get_ms;
    public GameObject eff_round;

    /// <summary>
    /// Backing field for rp; go through the property so the display stays current.
    /// </summary>
    [SerializeField]
    BigInteger _rp;
    [SerializeField]
    int _ms;


    public int[] ms_box_cost;
    public Text[] txt_ms_box_cost;
    public int rp_box_cost;
    public int ruby_box_0_cost;
    public int ruby_box_1_cost;
    public Text txt_rp_box_ea;
    public Text txt_ruby_box_0_ea;
    public Text txt_ruby_box_1_ea;

    public int current_relic;
    public int slot_count;
    public Relic now_relic;
    public Relic[] relic;
    
    public int atk_mult;
    public int atk_bonus;
    public float crit_chance;
    public int soul_mult;
    public float soul_atk_charge;
    public int crit_mult;
       
    public int max_slot;
    public int[] data_slot_open_cost;
    public int[] data_atk_mult;
    public int[] data_atk_bonus;
    public float[] data_crit_chance;
    public int[] data_soul_mult;
    public float[] data_soul_atk_charge;
    public int[] data_crit_mult;
    public int[] data_relic_sell_reward;
    public float[] data_relic_upgrade_chance;
    public int[] data_upgrade_cost;
    public int[] data_reforge_cost;
    public float[] data_rp_box_chance;
    public float[] data_ruby_box_0_chance;
    public float[] data_ruby_box_1_chance;

    GameManager gm;

    public GameObject msg_open_box;
    public Image img_msg_box;

    public float shake_time;

    /// <summary>
    /// Assigning refreshes the displayed text but does not save; saving happens in Save_Rp.
    /// </summary>
    public BigInteger rp
    {
        get { return _rp; }
        set
        {
            _rp = value;
            gm.nc.Changer(null, rp, txt_rp);
        }
    }

    /// <summary>
    /// Each assignment saves immediately and refreshes the text with thousands separators.
    /// </summary>
    public int ms
    {
        get { return _ms; }
        set
        {
            _ms = value;
            PlayerPrefs.SetInt("ms", ms);
            txt_ms.text = string.Format("{0:N0}",ms);
        }
    }
    void Awake()
    {
        gm = GameManager.instance;

        // Set through the property, so gm must already be assigned. The zero value also covers a
        // first run with no saved key.
        rp = new BigInteger("0");
        if (PlayerPrefs.HasKey("rp"))
        {
            string loaded = PlayerPrefs.GetString("rp");
            rp = new BigInteger(loaded);
        }
        // Starts the periodic save, which keeps running for the life of this component.
        StartCoroutine(Cor_Save_Rp());

        if (PlayerPrefs.HasKey("ms"))
        {
            ms = PlayerPrefs.GetInt("ms");
        }

        // Each cost is paired with the text at the same index, so txt_ms_box_cost needs at least
        // as many entries as ms_box_cost.
        for (int i = 0; i < ms_box_cost.Length; i++)
        {
            gm.nc.Changer(null, ms_box_cost[i], txt_ms_box_cost[i]);
        }       

        Load_Relic();
        Count_Relic_Stat();
    }

    public void Save_Rp()
    {
        // Stored as the BigInteger's text form, the same form the constructor in Awake reads back.
        string saving = rp + string.Empty;
        PlayerPrefs.SetString("rp", saving);
    }

    /// <summary>
    /// Saves, waits half a second, then starts a fresh copy of itself instead of looping.
    /// </summary>
    IEnumerator Cor_Save_Rp()
    {
        Save_Rp();
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(Cor_Save_Rp());
    }

    public void Open()
    {
        relic[0].On_Select();       
    }

    void Load_Relic()
    {
        for (int i = 0; i < relic.Length; i++)
        {
            relic[i].num = i;

            string saving = "relic_grade_" + i;

            // A missing key is written as 0 (empty), so later loads find a value.
            if (PlayerPrefs.HasKey(saving))
            {
                relic[i].grade = PlayerPrefs.GetInt(saving);
            }
            else
            {
                PlayerPrefs.SetInt(saving, 0);
            }

            // Refresh must run after the grade is set, so that rs is current for the icon checks
            // below.
            relic[i].Refresh();

            string saving2 = "relic_type_" + i;

            if (PlayerPrefs.HasKey(saving2))
            {
                int loaded2 = PlayerPrefs.GetInt(saving2);
                relic[i].type = loaded2;

                // Codes outside 0 to 6 leave rt unchanged.
                switch (loaded2)
                {
                    case 0://none
                        relic[i].rt = relic_type.none;
                        break;

                    case 1://atk_mult
                        relic[i].rt = relic_type.atk_mult;
                        break;

                    case 2://atk_bonus
                        relic[i].rt = relic_type.atk_bonus;
                        break;
                    case 3://crit_chance
                        relic[i].rt = relic_type.crit_chance;
                        break;
                    case 4:
                        relic[i].rt = relic_type.soul_mult;
                        break; //soul_mult
                    case 5:
                        relic[i].rt = relic_type.soul_atk_charge;
                        break; //soul_atk_charge
                    case 6:
                        relic[i].rt = relic_type.crit_mult;
                        break; //crit_mult
                }

                // The stone icon is set for any positive type. The empty and locked checks below
                // can then override it.
                if(loaded2 > 0)
                {
                    relic[i].img_icon.sprite = Resources.Load<Sprite>("Relic/stone_" + relic[i].grade + "_" + relic[i].type);
                }
                if (relic[i].rs == relic_state.empty)
                {
                    relic[i].img_icon.sprite = Resources.Load<Sprite>("Relic/stone_empty");
                }

                if (relic[i].rs == relic_state.locked)
                {
                    relic[i].img_icon.color = Color.red;
                }
            }
            else
            {
                // When the type key is missing it is only written as 0, and rt and the icon are
                // left as they are on this pass.
                PlayerPrefs.SetInt(saving2, 0);
            }            
        }

        if (PlayerPrefs.HasKey("slot_count"))
        {
            slot_count = PlayerPrefs.GetInt("slot_count");
        }
        else
        {
            // A first run starts with two open slots.
            PlayerPrefs.SetInt("slot_count", 2);
            slot_count = PlayerPrefs.GetInt("slot_count");
        }

        for (int i = 0; i < slot_count; i++)
        {
            relic[i].gameObject.SetActive(true);
        }

        // The slot just past the open ones is shown as locked with a lock icon. For example,
        // slot_count 2 and max_slot 5 show slots 0 and 1 plus a locked slot 2.
        if (slot_count < max_slot)
        {
            relic[slot_count].gameObject.SetActive(true);
            relic[slot_count].rs = relic_state.locked;
            relic[slot_count].img_icon.sprite = Resources.Load<Sprite>("UI/Locker");
        }

        // Reselecting refreshes the side panel and now_relic from the slot's new data.
        if (obj_relic.activeSelf)
        {
            relic[current_relic].On_Select();
        }

        Count_Relic_Stat();
    }

    public void Refresh_Info()
    {
        for (int i = 0; i < slot_count; i++)
        {
        }
    }

    /// <summary>
    /// Sums bonuses by type over every entry in relic, then asks the game manager to recount each
    /// affected stat.
    /// </summary>
    public void Count_Relic_Stat()
    {
        atk_mult = 0;
        atk_bonus = 0;
        crit_chance = 0;
        soul_mult = 0;
        soul_atk_charge = 0;
        crit_mult = 0;

        for (int i = 0; i < relic.Length; i++)
        {
            switch (relic[i].rt)
            {
                case relic_type.atk_mult:
                    // This is integer division, so a table value of 25 adds 2. soul_mult and
                    // crit_mult are scaled the same way.
                    atk_mult += data_atk_mult[relic[i].grade]/10;
                    break;
                case relic_type.atk_bonus:
                    atk_bonus += data_atk_bonus[relic[i].grade];
                    break;
                case relic_type.crit_chance:
                    crit_chance += data_crit_chance[relic[i].grade];
                    break;
                case relic_type.soul_mult:
                    soul_mult += data_soul_mult[relic[i].grade]/10;
                    break;
                case relic_type.soul_atk_charge:
                    // Scaled to a fraction, so a table value of 50 adds 0.5.
                    soul_atk_charge += data_soul_atk_charge[relic[i].grade]*0.01f;
                    break;
                case relic_type.crit_mult:
                    crit_mult += data_crit_mult[relic[i].grade]/10;
                    break;
            }
        }

        gm.Count_Attack_Power();
        gm.Count_Critical_Chance();
        gm.Count_Tap_Soul();
        gm.Count_SoulAttack_Charge();
        gm.Count_Critical_Damage();
    }

    public void Get_Relic()
    {
        string saving = "relic_grade_" + current_relic;
        // Integer Random.Range excludes its upper bound, so grade and type are each 1 to 6.
        PlayerPrefs.SetInt(saving, Random.Range(1, 7));

        string saving2 = "relic_type_" + current_relic;
        PlayerPrefs.SetInt(saving2, Random.Range(1, 7));

        Load_Relic();
    }

    public void Open_RpBox()
    {
        // Picks the first index whose running total of earlier entries exceeds the roll, and
        // stores one less than that index as the grade.
        float ranchance = Random.Range(0f, 100f);
        Debug.Log("Relic chance= " + ranchance);
        for (int i = 0; i < data_rp_box_chance.Length; i++)
        {
            float chance_total = 0;

            for (int k = 0; k < i; k++)
            {
                chance_total = chance_total + data_rp_box_chance[k];
            }
            if (ranchance < chance_total)
            {
                Debug.Log("Grade chance= " + chance_total);

                string saving = "relic_grade_" + current_relic;
                PlayerPrefs.SetInt(saving, i - 1);

                string saving2 = "relic_type_" + current_relic;
                PlayerPrefs.SetInt(saving2, Random.Range(1, 7));

                Load_Relic();
                return;
            }
        }
    }

    public void Do_RpBox()
    {
        // The cost is paid before the box animation. The result is rolled only when Cor_OpenBox
        // finishes.
        if (rp >= rp_box_cost)
        {
            rp -= rp_box_cost;
            msg_open_box.SetActive(true);
            // The popup's button stays disabled until Open_Box has written a result and re-enables
            // it.
            msg_open_box.GetComponent<Button>().enabled = false;
            img_msg_box.sprite = Resources.Load<Sprite>("Icon/box_rp");
            StartCoroutine(Cor_OpenBox(data_rp_box_chance));
        }
    }

    public void Do_RubyBox_0()
    {
        if (gm.ruby >= ruby_box_0_cost)
        {
            gm.ruby -= ruby_box_0_cost;
            msg_open_box.SetActive(true);
            msg_open_box.GetComponent<Button>().enabled = false;
            img_msg_box.sprite = Resources.Load<Sprite>("Icon/box_ruby_0");
            StartCoroutine(Cor_OpenBox(data_ruby_box_0_chance));
        }
    }

    public void Do_RubyBox_1()
    {
        if (gm.ruby >= ruby_box_1_cost)
        {
            gm.ruby -= ruby_box_1_cost;
            msg_open_box.SetActive(true);
            msg_open_box.GetComponent<Button>().enabled = false;
            img_msg_box.sprite = Resources.Load<Sprite>("Icon/box_ruby_1");
            StartCoroutine(Cor_OpenBox(data_ruby_box_1_chance));
        }
    }

    IEnumerator Cor_OpenBox(float[] data_chacne)
    {
        txt_popup_info.gameObject.SetActive(false);
        // The shake length and the wait both scale with gm.time_mult, so the result appears as the
        // shaking ends.
        img_msg_box.GetComponent<Shake>().shake = shake_time * gm.time_mult;
        yield return new WaitForSeconds(shake_time * gm.time_mult);
        Open_Box(data_chacne);
    }

    public void Open_Box(float[] data_chance)
    {
        float ranchance = Random.Range(0f, 100f);
        Debug.Log("Relic chance= " + ranchance);
        // Entry 0 of the table is never added. For a table {x, 40, 30, 20, 10}, i=2 has a total of
        // 40, so a roll of 25 stores grade 1. A roll of 55 reaches i=3 with a total of 70 and
        // stores grade 2. If no total exceeds the roll, nothing is written.
        for (int i = 1; i <= data_chance.Length; i++)
        {
            float chance_total = 0;

            for (int k = 1; k < i; k++)
            {
                chance_total = chance_total + data_chance[k];
            }

            if (ranchance < chance_total)
            {
                gm.Play_SoundEff("box_open");
                string saving = "relic_grade_" + current_relic;
                PlayerPrefs.SetInt(saving, i - 1);

                string saving2 = "relic_type_" + current_relic;
                PlayerPrefs.SetInt(saving2, Random.Range(1, 7));

                Load_Relic();
                gm.cloud.SaveData();

                // now_relic is the reselected slot. relic_name was set by Type_Changer when
                // Load_Relic reselected it with the window open.
                img_msg_box.sprite = Resources.Load<Sprite>("Relic/stone_" + now_relic.grade + "_" + now_relic.type);
                txt_popup_info.gameObject.SetActive(true);
                txt_popup_info.text = now_relic.relic_name + "을 획득했습니다!!";
                msg_open_box.GetComponent<Button>().enabled = true;
                img_msg_box.GetComponent<Animator>().SetTrigger("pop");
                gm.Play_SoundEff("box_open");
                eff_round.SetActive(true);
                return;
            }
        }
    }

    public void Do_Reforge()
    {
        // Checked here before starting the shake, and again in Reforge_Relic, which runs after the
        // wait.
        if (gm.ruby >= data_reforge_cost[now_relic.grade])
        {
            StartCoroutine(Cor_Shake_Relic(win_reforge, Reforge_Relic));
        }
    }

    public void Reforge_Relic()
    {
        if (gm.ruby >= data_reforge_cost[now_relic.grade])
        {
            gm.ruby -= data_reforge_cost[now_relic.grade];

            string saving = "relic_type_" + current_relic;
            // Rerolls until the new type differs from the current one, so a reforge always changes
            // the type and keeps the grade.
            int num = Random.Range(1, 7);
            while (relic[current_relic].type == num)
            {
                num = Random.Range(1, 7);
            }
            PlayerPrefs.SetInt(saving, num);

            Load_Relic();
            gm.cloud.SaveData();
        }
    }

    public void Open_Relic_Slot()
    {
        if (slot_count <= max_slot)
        {
            // now_relic is the locked slot being opened, and its number indexes the cost table.
            if (gm.ruby >= data_slot_open_cost[now_relic.num])
            {
                gm.Play_SoundEff("Buy");
                gm.ruby -= data_slot_open_cost[now_relic.num];
                // Load_Relic then shows the new slot and marks the following one as locked.
                slot_count++;
                PlayerPrefs.SetInt("slot_count", slot_count);
                Load_Relic();

            }
        }
    }

    public void Sell_Relic()
    {
        string saving = "relic_grade_" + current_relic;
        // The keys are cleared first, but the reward below still reads the in-memory grade, which
        // Load_Relic has not yet reset. Calling Load_Relic before that line would pay the grade-0
        // reward.
        PlayerPrefs.SetInt(saving, 0);

        string saving2 = "relic_type_" + current_relic;
        PlayerPrefs.SetInt(saving2, 0);

        ms += data_relic_sell_reward[relic[current_relic].grade];
        win_sell.SetActive(false);
        Load_Relic();
    }

    public void Do_Upgrade()
    {
        if (ms >= data_upgrade_cost[now_relic.grade])
        {
            StartCoroutine(Cor_Shake_Relic(win_upgrade, Upgrade_Relic));
        }
    }

    public void Upgrade_Relic()
    {
        if (ms >= data_upgrade_cost[now_relic.grade])
        {
            // The cost is spent whether or not the roll succeeds.
            ms -= data_upgrade_cost[now_relic.grade];
            float ranchance = Random.Range(0f, 100f);
            // The upgrade succeeds when the roll is at most the grade's chance. With a chance of
            // 30 for grade 2, a roll of 12.5 raises the slot to grade 3.
            if (ranchance <= data_relic_upgrade_chance[now_relic.grade])
            {
                string saving = "relic_grade_" + current_relic;
                PlayerPrefs.SetInt(saving, now_relic.grade + 1);
                gm.mm.Pop_Message("마석 강화에 성공했다!!");
                Load_Relic();
                gm.cloud.SaveData();
            }
            else
            {
                gm.mm.Pop_Message("아무일도 일어나지 않았다...");

            }
        }
    }

   /// <summary>
   /// Closes the confirm window, shakes the large icon and shows gm.img_cover for the same
   /// duration, then runs the callback and hides the cover.
   /// </summary>
   IEnumerator Cor_Shake_Relic(GameObject obj_window, System.Action callback)
    {
        obj_window.SetActive(false);
        img_icon.GetComponent<Shake>().shake = shake_time*gm.time_mult;
        gm.img_cover.SetActive(true);
        yield return new WaitForSeconds(shake_time * gm.time_mult);
        callback();
        gm.img_cover.SetActive(false);

    }


    /// <summary>
    /// Shows only the ms purchase panel and hides the other three side panels.
    /// </summary>
    public void Open_Get_Ms()
    {
        obj_info.SetActive(false);
        obj_open.SetActive(false);
        obj_shop.SetActive(false);
        obj_get_ms.SetActive(true);
    }

    int _ms_box_num;
    public int ms_box_num
    {
        get { return _ms_box_num; }
        set { _ms_box_num = value; }
    }

    int ms_chance;
    /// <summary>
    /// Pays rp for box ms_box_num and grants a random ms amount. Integer Random.Range excludes its
    /// upper bound, so box 0 gives 25 to 30, box 1 gives 96 to 120 and box 2 gives 240 to 300. Any
    /// other index leaves ms_chance at its last value.
    /// </summary>
    public void Get_Ms()
    {
        if (rp >= ms_box_cost[ms_box_num])
        {
            rp -= ms_box_cost[ms_box_num];
            switch (ms_box_num)
            {
                case 0:
                    ms_chance =Random.Range(25, 31);
                    break;
                case 1:
                    ms_chance = Random.Range(96, 121);
                    break;
                case 2:
                    ms_chance = Random.Range(240,301);
                    break;

            }
            ms += ms_chance;
            msg_get_ms.SetActive(true);
            // Shows the amount just added, read from the same ms_chance field.
            txt_get_ms.text = string.Format("+{0}", ms_chance);
            gm.Play_SoundEff("Cash");
        }
    }    
}
