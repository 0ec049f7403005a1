/*
 * Represents one relic slot in the relic window. The relic manager writes its integer grade and
 * type from PlayerPrefs and calls Refresh, which turns the grade into a state and a grade enum.
 * On_Select later reads those enums to choose which manager panel to show, and fills that panel's
 * texts from the manager's tables indexed by grade. The selection is shared back through the
 * manager's current_relic and now_relic fields, which the manager's box, upgrade, reforge and sell
 * actions act on.
 */
using Keiwando.BigInteger;
using UnityEngine;
using UnityEngine.UI;

public class Relic : MonoBehaviour
{
    public relic_state rs;
    public int is_open;
    /// <summary>
    /// Slot index, set by the manager when loading. It also indexes the slot-open cost table.
    /// </summary>
    public int num;
    public Image img_icon;
    
    public string relic_name;
    /// <summary>
    /// -1 means locked, 0 empty, and 1 to 6 an owned relic. The value is used directly as an index
    /// into the grade tables.
    /// </summary>
    public int grade;
    /// <summary>
    /// Saved type code 0 to 6, in the same order as relic_type. It is also part of the icon path.
    /// </summary>
    public int type;

    public relic_grade rg;
    public relic_type rt;

    public int atk_mult;
    public int atk_bonus;

    public RelicManager rm;
    GameManager gm;

    void Awake()
    {
        gm = GameManager.instance;
    }

    public void On_Select()
    {
        // All four panels are hidden first, so only the one chosen by the state below stays
        // visible.
        rm.obj_info.SetActive(false);
        rm.obj_open.SetActive(false);
        rm.obj_shop.SetActive(false);
        rm.obj_get_ms.SetActive(false);
        // current_relic builds the PlayerPrefs keys, and now_relic supplies the grade for cost
        // lookups.
        rm.current_relic = num;
        rm.now_relic = this;
        rm.obj_check.transform.localPosition = transform.localPosition;

        switch (rs)
        {
            case relic_state.empty:
                rm.obj_shop.SetActive(true);
                rm.txt_rp_box_ea.text = string.Format("{0}", rm.rp_box_cost);
                rm.txt_ruby_box_0_ea.text = string.Format("{0}", rm.ruby_box_0_cost);
                rm.txt_ruby_box_1_ea.text = string.Format("{0}", rm.ruby_box_1_cost);
                break;

            case relic_state.have:
                rm.obj_info.SetActive(true);

                Grade_Changer();
                Type_Changer();

                // Icons are looked up by grade and type; for example, grade 3 and type 2 load
                // "Relic/stone_3_2".
                rm.img_icon.sprite= Resources.Load<Sprite>("Relic/stone_" + grade+"_"+type);             
                rm.txt_reforge_cost.text = string.Format("{0:N0}",rm.data_reforge_cost[grade]);
                rm.txt_Upgrade_cost.text = string.Format("{0:N0}", rm.data_upgrade_cost[grade]);
                rm.txt_sell_reward.text = string.Format("+{0:N0}", rm.data_relic_sell_reward[grade]);
                break;

            case relic_state.locked:
                rm.obj_open.SetActive(true);

                // Indexed by slot number rather than grade, since a locked slot holds no relic.
                rm.txt_slot_cost.text = string.Format("{0}", rm.data_slot_open_cost[num]);

                Refresh_Open();
                break;
        }
    }

    public void Refresh()
    {
        // Values outside -1 to 6 leave both enums unchanged. For -1 and 0 the grade enum keeps its
        // previous value, and only the state matters.
        switch (grade)
        {
            case -1:
                rs = relic_state.locked;
                break;

            case 0:
                rs = relic_state.empty;
                break;

            case 1:
                rg = relic_grade.normal;                
                break;

            case 2:
                rg = relic_grade.magic;
                break;

            case 3:
                rg = relic_grade.rare;
                break;

            case 4:
                rg = relic_grade.unique;
                break;

            case 5:
                rg = relic_grade.legend;
                break;

            case 6:
                rg = relic_grade.epic;
                break;
        }

        // Any positive grade counts as owned, so grades 1 to 6 end in the have state after their
        // grade enum is set: 1 becomes normal and 6 becomes epic.
        if (grade > 0)
        {
            rs = relic_state.have;
        }
    }

    void Grade_Changer()
    {
        // The upgrade button is shown by default and hidden only for epic, the highest grade.
        rm.obj_upgrade.SetActive(true);
        switch (rg)
        {
            case relic_grade.normal:
                rm.txt_grade.text = "노말";
                rm.txt_grade.color = Color.gray;
                break;

            case relic_grade.magic:
                rm.txt_grade.text = "매직";
                rm.txt_grade.color = Color.blue;
                break;

            case relic_grade.rare:
                rm.txt_grade.text = "레어";
                rm.txt_grade.color = Color.yellow;
                break;

            case relic_grade.unique:
                rm.txt_grade.text = "유니크";
                rm.txt_grade.color = Color.green;
                break;

            case relic_grade.legend:
                rm.txt_grade.text = "레전드";
                rm.txt_grade.color = Color.red;
                break;

            case relic_grade.epic:
                rm.txt_grade.text = "에픽";
                rm.txt_grade.color = Color.black;
                rm.obj_upgrade.SetActive(false);
                break;
        }
    }

    void Type_Changer()
    {
        // Type none matches no case, so the name and info texts keep whatever was shown before.
        // The texts show the raw table values, while Count_Relic_Stat scales some of them when
        // summing.
        switch (rt)
        {
            case relic_type.atk_mult:
                relic_name = "힘의 마석";
                rm.txt_name.text = "힘의 마석";
                rm.txt_info.text = "추가공격력 +" + gm.rm.data_atk_mult[grade] + "%";
                break;
            case relic_type.atk_bonus:
                relic_name = "강인한 마석";
                rm.txt_name.text = "강인한 마석";
                rm.txt_info.text = "공격력 +" + gm.rm.data_atk_bonus[grade];
                break;

            case relic_type.crit_chance:
                relic_name = "날카로운 마석";
                rm.txt_name.text = "날카로운 마석";
                rm.txt_info.text = "크리티컬 확률 +" + gm.rm.data_crit_chance[grade] + "%";
                break;

            case relic_type.soul_mult:
                relic_name = "풍요로운 마석";
                rm.txt_name.text = "풍요로운 마석";
                rm.txt_info.text = "터치 소울 획득 +" + gm.rm.data_soul_mult[grade] + "%";
                break;
            case relic_type.soul_atk_charge:
                relic_name = "굶주린 마석";
                rm.txt_name.text = "굶주린 마석";
                rm.txt_info.text = "소울어택 에너지 충전량 +" + gm.rm.data_soul_atk_charge[grade] + "%";
                break;
            case relic_type.crit_mult:
                relic_name = "맹렬한 마석";
                rm.txt_name.text = "맹렬한 마석";
                rm.txt_info.text = "크리티컬 공격력 +" + gm.rm.data_crit_mult[grade] + "%";
                break;
        }
    }

    /// <summary>
    /// The first positive field wins: atk_mult is checked before atk_bonus. If neither is positive,
    /// the text is left unchanged.
    /// </summary>
    void Stat_Changer()
    {
        if (atk_mult > 0)
        {
            rm.txt_info.text = "추가공격력 +" + gm.rm.data_atk_mult[grade] + "%";
            return;
        }
        if (atk_bonus > 0)
        {
            rm.txt_info.text = "추가공격력 +" + gm.rm.data_atk_bonus[grade];
            return;
        }
    }

    void Refresh_Open()
    {
    }
}

/// <summary>
/// A slot's display state. Refresh derives it from the grade, or the manager sets it to locked
/// directly.
/// </summary>
public enum relic_state
{
    empty, have, locked
}

/// <summary>
/// The order matches saved grades 1 to 6, so each value's number equals the grade minus one.
/// </summary>
public enum relic_grade
{
    normal, magic, rare, unique, legend, epic
}

/// <summary>
/// The order matches the saved type codes, so each value's number equals its code, with none as 0.
/// </summary>
public enum relic_type
{
    none, atk_mult, atk_bonus, crit_chance, soul_mult, soul_atk_charge, crit_mult
}
