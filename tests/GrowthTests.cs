/*
 * Drives each upgrade and potion through "call" commands, then checks three things: the currency
 * paid against the data tables, the numbers GameManager derives, and what PlayerPrefs keeps.
 * Attack power works out to ten per swordsmanship level, so level 2 gives 20 and level 10 gives
 * 100 before any rp or potion bonus. The tests lean on each other's numbers: the saved-levels test
 * expects exactly double the rp-stat results, because a running attack potion doubles them. Tests
 * with too little currency, or with levels at their cap, check that nothing is paid and nothing
 * changes.
 */
using Keiwando.BigInteger;
using UnityEngine;
using Xunit;

public class GrowthTests : Play
{
    /// <summary>
    /// Cost and produce fields in the tables are strings, so they go through this parse.
    /// </summary>
    static BigInteger Big(string s) { return new BigInteger(s); }

    [Fact]
    public void Swordsmanship_LvUp_and_LvUp_Max_pay_souls_by_the_table()
    {
        PlayerPrefs.SetString("soul", "1000");
        GameManager gm = Main();
        var data = gm.ep.data_soul;

        Run("call Stat_Swordsmanship LvUp");

        // One LvUp from level 1 pays data_soul[1].sword_lvup_cost and reaches level 2, which gives
        // 20 attack and 20 tap soul.
        BigInteger soul = Big("1000") - Big(data[1].sword_lvup_cost);
        Assert.Equal(soul, gm.soul);
        Assert.Equal(new BigInteger(20), gm.attack_power);
        Assert.Equal(new BigInteger(20), gm.tap_soul);
        // Replays LvUp_Max by hand: from level 2 it keeps paying data[lv] while the remaining
        // souls cover it. So lv ends at the level the max button should reach, and soul at what
        // should be left.
        int lv = 2;
        while (soul >= Big(data[lv].sword_lvup_cost)) soul -= Big(data[lv++].sword_lvup_cost);

        Run("call Stat_Swordsmanship LvUp_Max");

        Assert.Equal(soul, gm.soul);
        Assert.Equal(lv, PlayerPrefs.GetInt("swordsmanship_lv"));
        Assert.Equal(new BigInteger(10 * lv), gm.attack_power);
        Run("call win_stat SetActive true");
        // The stat window must be active for show to list its header text.
        Assert.Contains("Stat_Swordsmanship.txt_head: Lv " + lv + " 검술", Run("show"));
    }

    [Fact]
    public void AutoSoul_LvUp_pays_its_output_every_second()
    {
        PlayerPrefs.SetString("soul", "1000");
        GameManager gm = Main();

        Run("call Stat_AutoSoul LvUp");

        // Level 1 produces data_auto_soul[1] each second, but it was bought for the cost in
        // data_auto_soul[0].
        BigInteger produce = Big(gm.ep.data_auto_soul[1].auto_soul_produce);
        Assert.Equal(Big("1000") - Big(gm.ep.data_auto_soul[0].auto_soul_cost), gm.soul);
        BigInteger soul = gm.soul;
        Run("wait 5");
        // Five seconds of waiting can land four or five ticks, depending on where the first tick
        // falls, so both totals are accepted.
        Assert.Contains(gm.soul, new[] { soul + produce * 4, soul + produce * 5 });
        Assert.Equal(1, PlayerPrefs.GetInt("stat_auto_soul_lv"));
    }

    [Fact]
    public void Rp_stats_cost_rp_and_change_what_GameManager_counts()
    {
        // With a base attack of 100 from level 10, one level of each of the six rp stats lifts
        // attack to 180, tap soul to 120 and crit damage to 378.
        PlayerPrefs.SetInt("swordsmanship_lv", 10);
        PlayerPrefs.SetString("rp", "1000");
        GameManager gm = Main();
        Data_Rp cost = gm.ep.data_rp[0];

        foreach (string stat in new[] { "Atk", "AtkMult", "CritChance", "CritMult", "DropSoul", "TapSoul" })
            Run("call Stat_" + stat + " LvUp");

        int spent = 0;
        // Each cost column of row 0 is an integer string; their sum is what the six first-level
        // purchases take from the 1000 rp.
        foreach (string c in new[] { cost.rp_atk_cost, cost.rp_atkmult_cost, cost.rp_crit_cost, cost.rp_critmult_cost, cost.rp_dropsoul_cost, cost.rp_tapsoul_cost }) spent += int.Parse(c);
        Assert.Equal(new BigInteger(1000 - spent), gm.rm.rp);
        Assert.Equal(new BigInteger(180), gm.attack_power);
        Assert.Equal(1.5f, gm.critical_chance);
        Assert.Equal(new BigInteger(378), gm.crit_dmg);
        Assert.Equal(new BigInteger(120), gm.tap_soul);
        gm.Count_Drop_Soul();
        // One level of DropSoul adds a tenth of the current monster's drop, with BigInteger
        // division rounding down.
        Assert.Equal(gm.player.mob.drop_soul / 10, gm.extra_drop_soul);
        Run("call win_stat SetActive true");
        Run("call tab_rp SetActive true");
        Assert.Contains("Stat_Atk.txt_info: 추가공격력 +50%", Run("show"));
    }

    [Fact]
    public void Ruby_stats_speed_auto_attack_skip_monsters_and_raise_rebirth_rp()
    {
        PlayerPrefs.SetInt("ruby", 1000);
        PlayerPrefs.SetInt("monster_lv", 20);
        GameManager gm = Main();

        Run("call Stat_AtkSpeed LvUp");
        Run("call Stat_MobSkip LvUp");
        Run("call Stat_RpMult LvUp");

        // 1000 minus 120 for AtkSpeed and 200 each for MobSkip and RpMult leaves 480.
        Assert.Equal(1000 - 120 - 200 - 200, gm.ruby);
        Assert.Equal(9.75f, gm.atk_speed);
        Assert.Equal(1f, gm.mob_skip_chance);
        Run("call RebirthManager Open");
        Assert.Equal("93", gm.rebirth_mgr.txt_reward.text);
    }

    [Fact]
    public void Time_potion_doubles_time_with_wind_and_gauge_for_its_time()
    {
        PlayerPrefs.SetInt("ruby", 100);
        GameManager gm = Main();
        Buff_Time100 potion = gm.buff_tm100;

        // The potion costs 50 of the 100 rubies, and the stock count is saved to PlayerPrefs at
        // once.
        Run("call Buff_Time100 Buy");
        Assert.Equal(50, gm.ruby);
        Assert.Equal(1, PlayerPrefs.GetInt("potion_time100_ea"));
        Run("call Buff_Time100 Use");

        Assert.Equal(0, potion.ea);
        Assert.Equal(2f, Time.timeScale);
        Assert.True(potion.eff_wind.activeSelf && potion.img_time_gauge.gameObject.activeSelf);
        // Shown checks activeInHierarchy, so the wind effect must stay visible with the shop
        // closed.
        Run("call win_shop SetActive false");
        Assert.True(Shown("Buff_Time100.eff_wind"));
        Run("wait 150");
        // The gauge is about half after 150 seconds and the potion has ended by 320, which
        // brackets its run time.
        Assert.InRange(potion.img_time_gauge.fillAmount, 0.45f, 0.55f);
        Run("wait 170");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1f, gm.time_mult);
        Assert.False(potion.eff_wind.activeSelf || potion.img_time_gauge.gameObject.activeSelf);
    }

    [Fact]
    public void Time_potion_still_running_resumes_at_next_start()
    {
        // A saved flag with one second left restarts the potion at launch; 1.5 seconds later it
        // has run out and the flag is cleared.
        PlayerPrefs.SetInt("potion_time100_on", 1);
        PlayerPrefs.SetFloat("potion_time100_time", 1f);
        GameManager gm = Main();

        Assert.Equal(2f, Time.timeScale);
        Assert.True(gm.buff_tm100.eff_wind.activeSelf);
        Run("wait 1.5");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, PlayerPrefs.GetInt("potion_time100_on"));
    }

    [Fact]
    public void Attack_potion_doubles_attack_and_tap_soul_while_it_runs()
    {
        PlayerPrefs.SetInt("swordsmanship_lv", 10);
        PlayerPrefs.SetInt("ruby", 50);
        GameManager gm = Main();

        Run("call Buff_PowerUp Buy");
        Run("call Buff_PowerUp Use");
        // Rubies are put back to 50 so a second potion can be bought. Using it while the first
        // runs leaves it in stock, so ea ends at 1 and attack is doubled once, not twice.
        gm.ruby = 50;
        Run("call Buff_PowerUp Buy");
        Run("call Buff_PowerUp Use");

        Assert.Equal(1, gm.buff_pwup.ea);

        Assert.Equal(new BigInteger(200), gm.attack_power);
        Assert.Equal(new BigInteger(200), gm.tap_soul);
        Assert.True(gm.eff_fire.activeSelf);
        // After 320 seconds the potion has ended, and attack and tap soul fall back to the
        // level-10 base of 100.
        Run("wait 320");
        Assert.Equal(new BigInteger(100), gm.attack_power);
        Assert.Equal(new BigInteger(100), gm.tap_soul);
        Assert.False(gm.eff_fire.activeSelf);
    }

    [Fact]
    public void Not_enough_currency_buys_nothing_and_no_potion_uses_nothing()
    {
        PlayerPrefs.SetString("soul", "10");
        // 49 rubies is one short of the 50 a potion costs, and 10 souls covers no level-up, so
        // every call below must be refused.
        PlayerPrefs.SetInt("ruby", 49);
        GameManager gm = Main();

        foreach (string c in new[] { "Stat_Swordsmanship LvUp", "Stat_Swordsmanship LvUp_Max", "Stat_AutoSoul LvUp", "Stat_AutoSoul LvUp_Max",
            "Stat_Atk LvUp", "Stat_TapSoul LvUp", "Stat_AtkSpeed LvUp", "Stat_RpMult LvUp", "Buff_Time100 Buy", "Buff_Time100 Use", "Buff_PowerUp Use" })
            Run("call " + c);

        Assert.Equal(new BigInteger(10), gm.soul);
        Assert.Equal(new BigInteger(0), gm.rm.rp);
        Assert.Equal(49, gm.ruby);
        Assert.Equal(new[] { 1, 0, 0, 0, 0, 0, 0 }, new[] { gm.st_swordsmanship.lv, gm.st_autosoul.lv, gm.st_atk_mult.lv, gm.st_tapsoul.lv, gm.st_atk_speed.lv, gm.st_rp_mult.lv, gm.buff_tm100.ea });
        Assert.Equal(1f, Time.timeScale);
        // Use with no potion in stock must leave powerup_amount at 1.
        Assert.Equal(1, gm.powerup_amount);
    }

    [Fact]
    public void Max_level_shows_MAX_and_buys_no_more()
    {
        // Each stat sits one level below its cap: crit chance 49 of 50, attack speed 19 of 20,
        // swordsmanship 998 of 999. The 10^60 souls make sure only the cap stops LvUp_Max.
        PlayerPrefs.SetInt("stat_crit_chance_lv", 49);
        PlayerPrefs.SetInt("stat_atk_speed_lv", 19);
        PlayerPrefs.SetInt("swordsmanship_lv", 998);
        PlayerPrefs.SetString("rp", "100000");
        PlayerPrefs.SetInt("ruby", 1000);
        PlayerPrefs.SetString("soul", "1" + new string('0', 60));
        GameManager gm = Main();

        Run("call Stat_CritChance LvUp");
        Run("call Stat_AtkSpeed LvUp");
        Run("call Stat_Swordsmanship LvUp_Max");
        BigInteger rp = gm.rm.rp, soul = gm.soul;
        Run("call Stat_CritChance LvUp");
        Run("call Stat_AtkSpeed LvUp");
        Run("call Stat_Swordsmanship LvUp");

        Assert.Equal(new[] { 50, 20, 999 }, new[] { gm.st_crit_chance.lv, gm.st_atk_speed.lv, gm.st_swordsmanship.lv });
        Assert.Equal(rp, gm.rm.rp);
        Assert.Equal(soul, gm.soul);
        // Only the first AtkSpeed level-up paid its 120 rubies; the second, at the cap, paid none.
        Assert.Equal(880, gm.ruby);
        // Reaching the attack-speed cap switches on the wind dragon soul locker object.
        Assert.True(gm.st_atk_speed.obj_wind_dragon_soul_locker.activeSelf);
        Run("call win_stat SetActive true");
        Run("call tab_rp SetActive true");
        Run("call tab_ruby SetActive true");
        string screen = Run("show");
        Assert.Contains("Stat_CritChance.txt_cost: MAX", screen);
        Assert.Contains("Stat_AtkSpeed.txt_cost: MAX", screen);
        Assert.Contains("Stat_Swordsmanship.txt_cost: MAX", screen);
    }

    [Fact]
    public void Saved_levels_and_a_running_attack_potion_count_again_at_next_start()
    {
        foreach (string key in new[] { "stat_atk_lv", "stat_atkmult_lv", "stat_crit_chance_lv", "stat_crit_mult_lv", "stat_tapsoul_lv", "stat_drop_soul_lv", "stat_atk_speed_lv", "stat_mob_skip_lv", "stat_rp_mult_lv", "potion_powerup_on" })
            PlayerPrefs.SetInt(key, 1);
        PlayerPrefs.SetInt("swordsmanship_lv", 10);
        PlayerPrefs.SetFloat("potion_powerup_time", 100f);
        GameManager gm = Main();

        // One saved level of each rp stat at swordsmanship 10 gives the rp test's 180 attack, 120
        // tap soul and 378 crit damage. The running attack potion doubles each of them.
        Assert.Equal(new BigInteger(360), gm.attack_power);
        Assert.Equal(new BigInteger(240), gm.tap_soul);
        Assert.Equal(new BigInteger(756), gm.crit_dmg);
        Assert.Equal(1.5f, gm.critical_chance);
        Assert.Equal(new[] { 1, 1 }, new[] { gm.drop_soul_lv, gm.rp_mult_lv });
        Assert.Equal(9.75f, gm.atk_speed);
        Assert.Equal(1f, gm.mob_skip_chance);
        // 9.9 seconds is just past the 9.75 of atk_speed, so the test expects exactly one auto
        // attack, counted as a touch.
        Run("wait 9.9");
        Assert.Equal(new BigInteger(1), gm.info.total_touch);
    }

    [Fact]
    public void Mob_skip_counts_a_kill_twice_when_the_roll_is_within_its_chance()
    {
        // Mob skip level 50, with the fixed random seed from Play, makes the roll succeed on this
        // tap. Level 100 swordsmanship kills the monster with that one tap.
        PlayerPrefs.SetInt("stat_mob_skip_lv", 50);
        PlayerPrefs.SetInt("swordsmanship_lv", 100);
        GameManager gm = Main();
        int before = gm.sm.kill_count;

        Run("tap");

        Assert.Equal(1, gm.info.total_mob_kill);
        Assert.Equal(before + 2, gm.sm.kill_count);
    }
}
