/*
 * Exercises the magic-stone panel of RelicManager: buying stones from the rp and ruby boxes, the
 * per-slot detail view, reforge, upgrade, sell, unlocking slots, buying magic stones with rp, and
 * the effect of held stones on the stats. Relics saves rp as a string, rubies and magic stones;
 * Open starts the game, shows win_relic, calls RelicManager.Open and keeps the manager in rm.
 * Stone writes one slot's grade and type. Box, reforge and upgrade results land only after a
 * delay, hence the 1.1 s waits.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RelicTests : Play
{
    RelicManager rm;

    RelicManager Relics(int rp = 0, int ruby = 0, int ms = 0)
    {
        PlayerPrefs.SetString("rp", rp + "");
        PlayerPrefs.SetInt("ruby", ruby);
        PlayerPrefs.SetInt("ms", ms);
        return Open();
    }

    RelicManager Open()
    {
        Main();
        rm = GameManager.instance.rm;
        Run("call win_relic SetActive true");
        Run("call RelicManager Open");
        return rm;
    }

    static void Stone(int slot, int grade, int type)
    {
        PlayerPrefs.SetInt("relic_grade_" + slot, grade);
        PlayerPrefs.SetInt("relic_type_" + slot, type);
    }

    [Fact]
    public void Rp_box_pays_shakes_then_fills_the_empty_slot()
    {
        Relics(rp: 1000);

        Run("call RelicManager Do_RpBox");

        // The rp box costs 50 (1000 → 950), paid at once, while the slot stays empty until the
        // delay ends.
        Assert.Equal("950", rm.rp.ToString());
        Assert.True(rm.msg_open_box.activeSelf);
        Assert.True(rm.img_msg_box.GetComponent<Shake>().shake > 0);
        Assert.Equal(relic_state.empty, rm.relic[0].rs);

        Run("wait 1.1");
        Relic r = rm.relic[0];
        Assert.Equal(relic_state.have, r.rs);
        // Rp-box stones come out at grade 1 to 5 and type 1 to 6.
        Assert.InRange(r.grade, 1, 5);
        Assert.InRange(r.type, 1, 6);
        Assert.Equal(r.relic_name + "을 획득했습니다!!", rm.txt_popup_info.text);
        Assert.Contains("RelicManager.txt_popup_info: " + r.relic_name + "을 획득했습니다!!", Run("show"));
    }

    [Fact]
    public void Ruby_boxes_draw_the_grade_from_their_own_chance_table()
    {
        Relics(ruby: 1000);
        // Each table has one weight per grade index 0 to 6; all weight on index 5 or 6 forces that
        // grade.
        rm.data_ruby_box_0_chance = new[] { 0f, 0f, 0f, 0f, 0f, 100f, 0f };
        rm.data_ruby_box_1_chance = new[] { 0f, 0f, 0f, 0f, 0f, 0f, 100f };

        Run("call RelicManager Do_RubyBox_0");
        Run("wait 1.1");
        // Selecting slot 1 makes the second box fill it rather than slot 0.
        Run("call Relic1 On_Select");
        Run("call RelicManager Do_RubyBox_1");
        Run("wait 1.1");

        // Box 0 costs 100 and box 1 costs 300: 1000 - 400 = 600.
        Assert.Equal(600, GameManager.instance.ruby);
        Assert.Equal(5, rm.relic[0].grade);
        Assert.Equal(6, rm.relic[1].grade);
        Assert.Equal(6, PlayerPrefs.GetInt("relic_grade_1"));
    }

    [Fact]
    public void Too_little_rp_or_rubies_opens_no_box()
    {
        // Each amount is one short: rp box 50, ruby box 0 100, ruby box 1 300.
        Relics(rp: 49, ruby: 99);

        Run("call RelicManager Do_RpBox");
        Run("call RelicManager Do_RubyBox_0");
        Run("call RelicManager Do_RubyBox_1");
        Run("wait 1.1");

        Assert.False(rm.msg_open_box.activeSelf);
        Assert.Equal("49", rm.rp.ToString());
        Assert.Equal(99, GameManager.instance.ruby);
        Assert.Equal(relic_state.empty, rm.relic[0].rs);
    }

    [Fact]
    public void Selecting_a_slot_shows_the_stone_the_shop_or_the_opening_price()
    {
        // A grade-2, type-6 stone in slot 0 is the one detailed when the panel opens.
        Stone(0, 2, 6);
        Relics();

        string held = Run("show");
        Assert.Contains("RelicManager.txt_grade: 매직", held);
        Assert.Equal(Color.blue, rm.txt_grade.color);
        Assert.Contains("RelicManager.txt_name: 맹렬한 마석", held);
        Assert.Contains("RelicManager.txt_info: 크리티컬 공격력 +200%", held);
        Assert.Contains("RelicManager.txt_reforge_cost: 20", held);
        Assert.Contains("RelicManager.txt_Upgrade_cost: 100", held);
        Assert.Contains("RelicManager.txt_sell_reward: +20", held);

        // Relic1 is an open empty slot and Relic2 the first locked one.
        Run("call Relic1 On_Select");
        string empty = Run("show");
        Assert.Contains("RelicManager.txt_rp_box_ea: 50", empty);
        Assert.Contains("RelicManager.txt_ruby_box_1_ea: 300", empty);
        Assert.DoesNotContain("RelicManager.txt_name", empty);

        Run("call Relic2 On_Select");
        string locked = Run("show");
        Assert.Contains("RelicManager.txt_slot_cost: 100", locked);
        Assert.DoesNotContain("txt_rp_box_ea", locked);
    }

    [Fact]
    public void Reforge_changes_the_type_and_keeps_the_grade()
    {
        Stone(0, 3, 1);
        Relics(ruby: 100);

        Run("call RelicManager Do_Reforge");
        // Rubies go only when the reforge resolves: 100 → 60, a cost of 40 at grade 3 against 20
        // at grade 2.
        Assert.Equal(100, GameManager.instance.ruby);
        Run("wait 1.1");

        Assert.Equal(60, GameManager.instance.ruby);
        Assert.Equal(3, rm.relic[0].grade);
        Assert.NotEqual(1, rm.relic[0].type);
        Assert.Equal(rm.relic[0].type, PlayerPrefs.GetInt("relic_type_0"));
    }

    [Fact]
    public void Upgrade_gives_the_next_grade_and_sell_pays_it_back()
    {
        Stone(0, 3, 1);
        Relics(ms: 700);

        // A grade-3 stone goes up on half the rolls; a failed roll still takes the stones.
        Run("call RelicManager Do_Upgrade");
        Run("wait 1.1");
        Assert.Equal(3, rm.relic[0].grade);
        // Each grade-3 try costs 200 stones: 700 → 500 → 300.
        Assert.Equal(500, rm.ms);
        Assert.Contains("MainManager.txt_msg_info: 아무일도 일어나지 않았다...", Run("show"));

        // Seed 3 makes this roll succeed.
        Random.InitState(3);
        Run("call RelicManager Do_Upgrade");
        Run("wait 1.1");

        Assert.Equal(4, rm.relic[0].grade);
        Assert.Equal(300, rm.ms);
        Assert.Contains("MainManager.txt_msg_info: 마석 강화에 성공했다!!", Run("show"));
        Assert.Contains("RelicManager.txt_grade: 유니크", Run("show"));

        Run("call RelicManager Sell_Relic");

        // Selling the grade-4 stone pays 80 stones (300 → 380) and empties the slot.
        Assert.Equal(380, rm.ms);
        Assert.Equal(relic_state.empty, rm.relic[0].rs);
        Assert.Equal(relic_type.none, rm.relic[0].rt);
        Assert.Contains("RelicManager.txt_rp_box_ea: 50", Run("show"));
    }

    [Fact]
    public void Too_few_rubies_or_stones_neither_reforge_nor_upgrade()
    {
        Stone(0, 3, 1);
        // One short each: reforge at grade 3 needs 40 rubies, upgrade 200 stones.
        Relics(ruby: 39, ms: 199);

        Run("call RelicManager Do_Reforge");
        Run("call RelicManager Do_Upgrade");
        Run("wait 1.1");

        Assert.Equal(39, GameManager.instance.ruby);
        Assert.Equal(199, rm.ms);
        Assert.Equal(3, rm.relic[0].grade);
        Assert.Equal(1, rm.relic[0].type);
    }

    [Fact]
    public void An_epic_stone_shows_no_upgrade()
    {
        Stone(0, 6, 2);
        Relics();

        string shown = Run("show");
        Assert.Contains("RelicManager.txt_grade: 에픽", shown);
        Assert.DoesNotContain("txt_Upgrade_cost", shown);
        Assert.False(rm.obj_upgrade.activeSelf);
    }

    [Fact]
    public void Opening_the_locked_slot_adds_one_and_locks_the_next()
    {
        Relics(ruby: 150);

        Run("call Relic2 On_Select");
        // Two slots are open at start; unlocking Relic2 costs 100 rubies (150 → 50), and the next
        // costs 200.
        Run("call RelicManager Open_Relic_Slot");

        Assert.Equal(3, rm.slot_count);
        Assert.Equal(50, GameManager.instance.ruby);
        Assert.Equal(relic_state.empty, rm.relic[2].rs);
        Assert.Equal(relic_state.locked, rm.relic[3].rs);
        Assert.True(rm.relic[3].gameObject.activeSelf);
        Assert.Contains("RelicManager.txt_slot_cost: 200", Run("call Relic3 On_Select") + Run("show"));

        // With slot 3 selected and 50 rubies this unlock changes nothing.
        Run("call RelicManager Open_Relic_Slot");
        Assert.Equal(3, rm.slot_count);
        Assert.Equal(50, GameManager.instance.ruby);
    }

    [Fact]
    public void Rp_buys_magic_stones_in_the_three_box_sizes()
    {
        Relics(rp: 1500);
        Run("call RelicManager Open_Get_Ms");
        // Gain ranges for boxes 0, 1 and 2; together the three spend all 1500 rp.
        int[][] range = { new[] { 25, 30 }, new[] { 96, 120 }, new[] { 240, 300 } };

        for (int n = 0; n < 3; n++)
        {
            int before = rm.ms;
            Run("call RelicManager ms_box_num " + n);
            Run("call RelicManager Get_Ms");
            Assert.InRange(rm.ms - before, range[n][0], range[n][1]);
            Assert.Equal("+" + (rm.ms - before), rm.txt_get_ms.text);
        }
        Assert.Equal("0", rm.rp.ToString());

        int ms = rm.ms;
        Run("call RelicManager Get_Ms");
        Assert.Equal(ms, rm.ms);
    }

    [Fact]
    public void Held_stones_raise_the_stats_and_everything_is_there_after_a_restart()
    {
        PlayerPrefs.SetInt("slot_count", 6);
        // Six grade-1 stones of types 1 to 6, one in each slot.
        for (int i = 0; i < 6; i++) Stone(i, 1, i + 1);
        Relics(rp: 200, ms: 10);
        GameManager gm = GameManager.instance;

        // Selling the type-1 stone later drops attack from 40 to 20.
        Assert.Equal("40", gm.attack_power.ToString());
        Assert.Equal(1.5f, gm.critical_chance, 3);
        Assert.Equal("300%", gm.info.info_crit_dmg.text);
        Assert.Equal("20", gm.tap_soul.ToString());
        Assert.Equal(5.25f, gm.soul_gauge_charge, 3);

        Run("call RelicManager Sell_Relic");
        // Get_Ms with the default box spends 100 of the 200 rp, as the 100 left after restart
        // shows.
        Run("call RelicManager Get_Ms");
        Run("wait 1");
        int ms = rm.ms;
        Engine.Quit();

        Open();
        Assert.Equal("100", rm.rp.ToString());
        Assert.Equal(ms, rm.ms);
        Assert.Equal(6, rm.slot_count);
        Assert.Equal(relic_state.empty, rm.relic[0].rs);
        // Slots 1 to 5 still hold types 2 to 6.
        Assert.Equal(Enumerable.Range(2, 5), rm.relic.Skip(1).Select(r => (int)r.rt));
        Assert.Equal("20", GameManager.instance.attack_power.ToString());
    }
}
