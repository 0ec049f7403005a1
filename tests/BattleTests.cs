using System.Linq;
using Keiwando.BigInteger;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class BattleTests : Play
{
    static GameManager gm => GameManager.instance;

    /// <summary>
    /// Sets the current and highest monster level to lv and the kill count to kills. Every test
    /// calls it before Main(), so the game starts at that stage. With kills 10, the next monster
    /// met is a boss.
    /// </summary>
    static void Stage(int lv, int kills = 1)
    {
        PlayerPrefs.SetInt("monster_lv", lv);
        PlayerPrefs.SetInt("highest_lv", lv);
        PlayerPrefs.SetInt("kill_count", kills);
    }

    /// <summary>
    /// Reads the total touch count through its text form, so it works whatever numeric type
    /// total_touch has, as long as it prints as a whole number that fits an int.
    /// </summary>
    static int Touches() => int.Parse(gm.info.total_touch.ToString());

    /// <summary>
    /// With hp at 1, one tap of any positive damage finishes the current monster, so a critical
    /// roll or soul attack makes no difference.
    /// </summary>
    static void Kill()
    {
        gm.player.mob.hp = 1;
        Run("tap");
    }

    [Fact]
    public void Tap_hurts_the_monster_pays_tap_soul_and_charges_the_gauge()
    {
        Main();
        // A second pool manager removes itself and leaves the first one serving the effects.
        new GameObject("ObjectPoolManager").AddComponent<ObjectPoolManager>();
        Monster mob = gm.player.mob;
        BigInteger hp = mob.hp;
        string hp_text = mob.txt_hp.text;

        Run("tap");

        Assert.Equal(hp - gm.attack_power, mob.hp);
        Assert.NotEqual(hp_text, mob.txt_hp.text);
        Assert.True(mob.img_hp.fillAmount < 1);
        Assert.Equal(gm.tap_soul, gm.soul);
        Assert.Equal(gm.soul_gauge_charge, SoulAttack.instace.percent_current);
        Assert.Equal(1, gm.qm.tap_count);
        Assert.Equal("1", gm.info.info_total_touch.text);
        Assert.Contains("Eff_DmgPop.txt_dmg: " + gm.attack_power, Run("show"));
        Assert.Contains(Engine.Objects, g => g.activeInHierarchy && g.GetComponent<Eff_Slash>() != null);
    }

    [Fact]
    public void A_critical_roll_hits_for_crit_dmg_with_the_critical_popup()
    {
        Stage(100);
        // The test relies on stat level 198 making the very first tap a critical hit.
        PlayerPrefs.SetInt("stat_crit_chance_lv", 198);
        Main();
        BigInteger hp = gm.player.mob.hp;

        Run("tap");

        Assert.Equal(hp - gm.crit_dmg, gm.player.mob.hp);
        Assert.True(gm.crit_dmg > gm.attack_power);
        Assert.Contains("Eff_DmgPop.txt_dmg: " + gm.crit_dmg, Run("show"));
        Assert.True(Shown("Eff_DmgPop.img_critical"));
    }

    [Fact]
    public void A_full_gauge_makes_the_next_tap_a_soul_attack()
    {
        Stage(100);
        Main();
        // Zeroing the critical chance makes every tap do plain attack_power. After 20 taps the
        // gauge is full; the 21st tap is the soul attack, dealing twice attack_power and
        // restarting the gauge at one tap's charge.
        gm.critical_chance = 0;
        for (int i = 0; i < 20; i++) Run("tap");
        Assert.True(SoulAttack.instace.is_ready);

        Run("tap");

        Assert.False(SoulAttack.instace.is_ready);
        Assert.Equal(gm.soul_gauge_charge, SoulAttack.instace.percent_current);
        Assert.Contains("Eff_DmgPop.txt_dmg: " + gm.attack_power * 2, Run("show"));
    }

    [Fact]
    public void Hold_mode_attacks_every_0_15_s_until_switched_off()
    {
        Stage(100);
        PlayerPrefs.SetInt("push_attack", 1);
        Main();
        Assert.Contains("Attack.txt_push_atk: 끄기", Run("show"));

        // A 1.5 s hold at one attack per 0.15 s gives 11 touches: one on the press plus ten more
        // at 0.15, 0.30 … 1.50 s.
        Run("hold 1.5");
        Assert.Equal(11, Touches());

        // A second finger that touches and lifts does not end the first one's hold.
        gm.am.OnPointerDown(new PointerEventData());
        // The first finger stays down for 0.5 + 1 = 1.5 s in all, so 11 more touches bring the
        // total from 11 to 22.
        Run("wait 0.5");
        gm.am.OnPointerDown(new PointerEventData { pointerId = 1 });
        gm.am.OnPointerUp(new PointerEventData { pointerId = 1 });
        Run("wait 1");
        gm.am.OnPointerUp(new PointerEventData());
        Assert.Equal(22, Touches());

        Run("call Attack Push_Atk_OnOff");
        Run("hold 1.5");
        // With hold mode off, a 1.5 s hold counts as one tap, so 22 becomes 23.
        Assert.Equal(23, Touches());
        Assert.Contains("Attack.txt_push_atk: 켜기", Run("show"));
    }

    [Fact]
    public void Auto_attack_strikes_once_every_atk_speed_seconds()
    {
        Stage(100);
        Main();
        Assert.Equal(10.25f, gm.atk_speed);

        // At stage 100 the interval is 10.25 s: no attack after 10 s, and one by 10.5 s.
        Run("wait 10");
        Assert.Equal(0, Touches());
        Run("wait 0.5");
        Assert.Equal(1, Touches());
    }

    [Fact]
    public void A_kill_pays_the_drop_counts_it_and_dashes_to_the_next_monster()
    {
        Stage(100);
        PlayerPrefs.SetInt("stat_drop_soul_lv", 10);
        Main();
        Monster first = gm.player.mob, next = gm.player.wait_mob;
        BigInteger drop = first.drop_soul;

        Kill();

        // The killing tap pays tap_soul, and the drop is paid with a bonus of drop / 10 * 10. The
        // division is integer and comes first, so a drop of 57 gives a bonus of 50.
        Assert.Equal(gm.tap_soul + drop + drop / 10 * 10, gm.soul);
        // Stage(100) started the count at 1, so the kill makes it 2 of 10.
        Assert.Contains("Player.txt_killcount: 2 / 10", Run("show"));
        Assert.Same(next, gm.player.mob);
        Assert.Same(first, gm.player.wait_mob);

        Run("wait 1");
        Assert.Equal(player_state.battle, gm.player.ps);
        // The dash ends 2.5 units left of the next monster and strikes it once for
        // dash_attack_power.
        Assert.Equal(next.transform.position.x - 2.5f, gm.player.transform.position.x);
        Assert.Equal(next.hp_origin - gm.dash_attack_power, next.hp);
        // The floor and wall pieces have been moved ahead of the player as the dash advanced.
        Assert.True(gm.bm.floor_block.Max(b => b.transform.position.x) > 12);
        Assert.True(gm.bm.wall.Max(b => b.transform.position.x) > 16);
    }

    [Fact]
    public void Nothing_attacks_while_the_player_dashes()
    {
        Stage(100);
        Main();
        Kill();
        Monster next = gm.player.mob;
        BigInteger soul = gm.soul, hp = next.hp;

        // These run right after the kill, while the dash is still in progress, so neither the tap
        // nor the skill changes soul, hp or the skill count.
        Run("tap");
        Run("call SkillManager Do_Skill");

        Assert.Equal(soul, gm.soul);
        Assert.Equal(hp, next.hp);
        Assert.Equal(0, gm.info.total_skill);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    public void Killing_a_named_boss_raises_the_stage_and_changes_the_world(int king_paid)
    {
        Stage(10, 10);
        PlayerPrefs.SetInt("king_reward_1", king_paid);
        Main();
        // At 0.5 s the timer reads 9.x, so a boss fight starts with 10 s.
        Run("wait 0.5");
        Assert.Contains("MonsterInfo.txt_boss_time: 9.", Run("show"));

        Kill();

        string show = Run("show");
        Assert.Contains("SpawnManager.txt_stage: 스테이지 11 망자의 숲", show);
        Assert.Contains("Player.txt_killcount: 1 / 10", show);
        Assert.Equal(11, PlayerPrefs.GetInt("highest_lv"));
        Assert.Equal("11", gm.info.info_highest_stage.text);
        Assert.Equal(1, gm.qm.boss_count);
        Assert.Equal("1", gm.info.info_total_boss_kill.text);
        // The quest's ruby reward is paid only when king_reward_1 shows it was not paid before.
        Assert.Equal(king_paid == 0 ? gm.ep.data_quest_reward[1].king_reward : 0, gm.ruby);
        Assert.True(gm.sm.img_cover.gameObject.activeSelf);
        // The cover fades in, and the far background switches to world_1 somewhere between 0.1 s
        // and 0.5 s, by which point the cover is over half opaque.
        Run("wait 0.1");
        Assert.True(gm.sm.img_cover.color.a < 0.5f);
        Assert.Equal("BackGround/world_0/BackGround_Far", gm.bm.img_far_bg.sprite.name);
        Run("wait 0.4");
        Assert.True(gm.sm.img_cover.color.a > 0.5f);
        Assert.Equal("BackGround/world_1/BackGround_Far", gm.bm.img_far_bg.sprite.name);
        Run("wait 2");
        Assert.False(gm.sm.img_cover.gameObject.activeSelf);
    }

    [Fact]
    public void An_escaped_boss_leaves_the_training_loop_and_can_be_called_back()
    {
        Stage(20, 10);
        Main();

        // 10.5 s passes the boss's 10 s timer, so the boss escapes and the stage falls back to
        // regular monsters.
        Run("wait 10.5");
        string show = Run("show");
        Assert.Contains("MainManager.txt_msg_info: 보스가 도망쳤습니다!", show);
        Assert.Contains("Player.txt_killcount: 수련중", show);
        Assert.True(Shown("SpawnManager.btn_call_boss"));
        Assert.False(gm.player.mob.is_boss);
        EndDialog();
        Assert.True(Shown("win_stat"));

        // Calling the boss back restores the 10 / 10 count and the boss timer.
        Run("call SpawnManager Make_Boss");
        Run("wait 1");
        Assert.True(gm.player.mob.is_boss);
        Assert.Contains("Player.txt_killcount: 10 / 10", Run("show"));
        Assert.True(Shown("MonsterInfo.txt_boss_time"));
    }

    [Theory]
    [InlineData(1, 20, null)]
    [InlineData(2, 20, "win_sword")]
    [InlineData(4, 20, "win_rebirth")]
    [InlineData(4, 19, null)]
    public void Later_escapes_open_the_sword_window_then_the_rebirth_tutorial(int failed, int stage, string window)
    {
        // boss_failed holds the number of earlier escapes, and this escape adds one. At stage 20,
        // a prior count of 1 opens no window, 2 opens win_sword, and 4 opens win_rebirth with the
        // rebirth button. At stage 19, a count of 4 opens nothing. The first escape of all opens
        // win_stat, as the test above shows.
        Stage(stage, 10);
        PlayerPrefs.SetInt("boss_failed", failed);
        Main();

        Run("wait 12");
        EndDialog();

        Assert.Equal(failed + 1, PlayerPrefs.GetInt("boss_failed"));
        foreach (string w in new[] { "win_stat", "win_sword", "win_rebirth" }) Assert.Equal(w == window, Shown(w));
        Assert.Equal(window == "win_rebirth", Shown("MainManager.btn_rebirth"));
    }

    [Theory]
    [InlineData(50, "arti_slavepower_open", 150, 150)]
    [InlineData(100, "arti_swordsmanship_open", 55, 55)]
    [InlineData(150, "arti_atkmult_open", 60, 50)]
    [InlineData(200, "arti_understagepowerup_open", 50, 50)]
    public void Each_hundred_fifty_stages_unlock_an_artifact(int stage, string lockname, int atk, int tap)
    {
        // At swordsmanship level 5, attack power is 50 before the kill. Each row's boss kill sets
        // that row's unlock flag and changes attack power and tap soul. For example, stage 150
        // ends with 60 attack and 50 tap soul.
        Stage(stage, 10);
        PlayerPrefs.SetInt("swordsmanship_lv", 5);
        Main();
        Assert.Equal(50, gm.attack_power);

        Kill();
        Assert.True(gm.dm.obj_dialog.activeSelf);
        EndDialog();

        Assert.Equal(1, PlayerPrefs.GetInt(lockname));
        Assert.Equal(atk, gm.attack_power);
        Assert.Equal(tap, gm.tap_soul);
    }

    [Fact]
    public void The_boss_raid_goes_back_to_main_through_the_loading_scene()
    {
        Main();
        Run("call SpawnManager Enter_Dungeon");
        string show = Run("show");
        Assert.Contains("SpawnManager.txt_stage: Boss Raid", show);
        Assert.Contains("Player.txt_killcount: Boss", show);
        // The raid boss has 999999999 hp, so only Kill ends it in a test.
        Assert.Equal(new BigInteger("999999999"), gm.player.mob.hp);

        Kill();
        // The kill switches to LoadingScene, which has moved on to the main scene within 3 s; the
        // stage shown there is 0, as asserted below.
        Assert.Equal("LoadingScene", Engine.sceneName);
        Run("wait 3");

        Assert.Equal("main", Engine.sceneName);
        Assert.Contains("SpawnManager.txt_stage: 스테이지 0", Run("show"));
    }

    [Fact]
    public void Sonic_slash_hits_twelve_times_then_cools_down_ten_seconds()
    {
        Stage(100);
        Main();
        SkillManager skill = Game.Find<SkillManager>();

        Run("call SkillManager Do_Skill");
        Assert.Contains("MainManager.txt_chat_bubble: 소닉 슬래쉬!!", Run("show"));
        Run("wait 1");
        // The skill's 12 hits all land within the first second.
        Assert.Equal(12, Touches());
        Assert.Equal(SkillManager.skill_State.cool, skill.ss);
        Assert.True(skill.img_gauge.gameObject.activeSelf);

        // A second use during the cooldown is refused: neither the skill count nor the touch count
        // rises.
        Run("call SkillManager Do_Skill");
        Assert.Equal(1, gm.info.total_skill);
        Assert.Equal(12, Touches());

        Run("wait 10");
        Assert.Equal(SkillManager.skill_State.ready, skill.ss);
        Assert.False(skill.img_gauge.gameObject.activeSelf);
    }

    [Fact]
    public void Game_speed_switches_between_x1_and_x2_and_x2_runs_timers_twice_as_fast()
    {
        Stage(100);
        Main();
        Assert.Contains("GameManager.txt_current_speed: x1", Run("show"));

        Run("call GameManager Change_Time");
        Assert.Contains("GameManager.txt_current_speed: x2", Run("show"));
        Assert.Equal(2f, Time.timeScale);
        // At x2, 5.2 s covers 10.4 s of game time. That passes the 10.25 s auto-attack interval,
        // so one attack lands.
        Run("wait 5.2");
        Assert.Equal(1, Touches());

        Run("call GameManager Change_Time");
        Assert.Contains("GameManager.txt_current_speed: x1", Run("show"));
        Assert.Equal(1f, Time.timeScale);
    }
}
