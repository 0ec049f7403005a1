/*
 * Drives the running game through the base class's text commands (tap, wait, call, show, quit) to
 * check the quest panel, the timed mail and the ruby fly. Each test saves values to PlayerPrefs,
 * then starts the game with Main so it loads them. A seed set just before a drawing call fixes the
 * reward or quest drawn, and WaitUntil bounds when timed items appear.
 */
using System.Linq;
using Keiwando.BigInteger;
using UnityEngine;
using Xunit;

public class QuestMailTests : Play
{
    /// <summary>
    /// Saves the quest kind and grade, and optionally the progress under the key that quest counts
    /// with.
    /// </summary>
    static void Quest(int kind, int grade, string save = null, int progress = 0)
    {
        PlayerPrefs.SetInt("quest_kind_num", kind);
        PlayerPrefs.SetInt("quest_grade", grade);
        if (save != null) PlayerPrefs.SetInt(save, progress);
    }

    static void WaitUntil(System.Func<bool> done, float most)
    {
        // Steps 0.1 s until done holds or most seconds pass; it never fails, so callers assert
        // afterwards.
        for (float t = 0; t < most && !done(); t += 0.1f) Run("wait 0.1");
    }

    [Theory]
    [InlineData(1, false)]
    [InlineData(14, true)]
    public void Tap_quest_at_its_goal_pays_rp_or_rubies_and_draws_a_new_quest(int seed, bool ruby)
    {
        // Two taps short of the 200-tap goal: the first shows 199 / 200 with no reward button, the
        // second completes it.
        Quest(1, 1, "quest_tap_count", 198);
        PlayerPrefs.SetInt("ruby", 3);
        GameManager gm = Main();
        QuestManager qm = gm.qm;
        Assert.Equal("탭 공격 200 회", qm.txt_quest_goal.text);

        Run("tap");
        Assert.Equal("199 / 200", qm.txt_percent.text);
        Assert.False(qm.obj_reward.activeSelf);
        Run("tap");
        Assert.Equal("200 / 200", qm.txt_percent.text);
        Assert.Equal(1f, qm.img_gauge.fillAmount);
        Assert.True(qm.obj_reward.activeSelf);

        // Seed 14 makes Get_Reward pay 10 rubies (3 + 10 = 13) and no rp; seed 1 pays the rp for
        // kind 1, grade 1.
        Random.InitState(seed);
        Run("call QuestManager Get_Reward");

        BigInteger rp = new BigInteger(gm.ep.data_quest_reward[0].reward_grade[1]);
        Assert.Equal(ruby ? new BigInteger(0) : rp, gm.rm.rp);
        Assert.Equal(ruby ? 3 + 10 : 3, gm.ruby);
        Assert.Equal(ruby ? "10" : rp.ToString(), qm.txt_reward.text);
        Assert.True(qm.obj_reward_window.activeSelf);
        Assert.False(qm.obj_reward.activeSelf);
        Assert.Equal(1, gm.info.total_quest_clear);
        Assert.Equal("1", gm.info.info_total_quest_clear.text);
        Assert.Equal(1, PlayerPrefs.GetInt("total_quest_clear"));
        // A new quest is drawn at 0 and the old tap counter is cleared.
        Assert.StartsWith("0", qm.txt_percent.text);
        Assert.Equal(0, PlayerPrefs.GetInt("quest_tap_count"));
    }

    [Theory]
    [InlineData(2, "quest_mob_hunt", 9, "10 / 10")]
    [InlineData(3, "quest_boss_hunt", 0, "1 / 1")]
    public void A_boss_kill_feeds_the_monster_and_boss_quests(int kind, string save, int progress, string done)
    {
        Quest(kind, 0, save, progress);
        PlayerPrefs.SetInt("kill_count", 10);
        GameManager gm = Main();

        // Starting at kill count 10 makes the next kill a boss kill; taps stop once kill_count
        // moves, capped at 200.
        for (int i = 0; i < 200 && gm.sm.kill_count == 10; i++) Run("tap");

        Assert.Equal(1, gm.info.total_boss_kill);
        Assert.Equal(done, gm.qm.txt_percent.text);
        Assert.True(gm.qm.obj_reward.activeSelf);
        Assert.Equal(progress + 1, PlayerPrefs.GetInt(save));
    }

    [Fact]
    public void Play_time_quest_counts_seconds_and_survives_a_restart()
    {
        Quest(4, 0);
        PlayerPrefs.SetFloat("quest_play_time", 55);
        GameManager gm = Main();
        Assert.Equal("게임 1 분 동안 플레이", gm.qm.txt_quest_goal.text);

        Run("wait 3.5");
        // 55 + 3.5 s shows as 0:58, and the restart keeps it, so play time is saved across a quit.
        Assert.Equal("0:58/ 1:00", gm.qm.txt_percent.text);
        Run("quit");

        gm = Main();
        Assert.Equal("게임 1 분 동안 플레이", gm.qm.txt_quest_goal.text);
        Assert.Equal("0:58/ 1:00", gm.qm.txt_percent.text);
        Run("wait 2.5");
        Assert.Equal("1:00/ 1:00", gm.qm.txt_percent.text);
        Assert.True(gm.qm.obj_reward.activeSelf);
    }

    [Fact]
    public void A_play_time_quest_drawn_while_one_runs_counts_one_second_a_second()
    {
        Quest(4, 0);
        PlayerPrefs.SetInt("ruby", 20);
        GameManager gm = Main();
        Run("wait 0.5");

        // Seed 6 draws another play-time quest while one is counting; after 3.2 s it must read
        // 0:03, one second per second.
        Random.InitState(6);
        Run("call QuestManager Quest_Change");
        Assert.StartsWith("게임", gm.qm.txt_quest_goal.text);
        Run("wait 3.2");
        Assert.StartsWith("0:03/", gm.qm.txt_percent.text);
    }

    [Fact]
    public void Quest_Change_costs_20_rubies_or_says_there_are_too_few()
    {
        Quest(1, 0, "quest_tap_count", 50);
        PlayerPrefs.SetInt("ruby", 19);
        GameManager gm = Main();

        // 19 rubies is one short of the 20-ruby price, so only the message appears.
        Run("call QuestManager Quest_Change");
        Assert.Contains("MainManager.txt_msg_info: 루비가 부족합니다", Run("show"));
        Assert.Equal("50 / 100", gm.qm.txt_percent.text);
        Assert.Equal(19, gm.ruby);

        gm.ruby = 20;
        Run("call QuestManager Quest_Change");
        Assert.Equal(0, gm.ruby);
        Assert.StartsWith("0", gm.qm.txt_percent.text);
        Assert.Equal(0, PlayerPrefs.GetInt("quest_tap_count"));
    }

    [Fact]
    public void Mail_comes_in_7_to_15_s_and_pays_souls_worth_50_taps()
    {
        Quest(5, 0, "quest_get_mail", 0);
        GameManager gm = Main();
        MailManager mail = gm.mail_mgr;

        Run("wait 6.9");
        Assert.False(mail.obj_mail.activeSelf);
        // Absent at 6.9 s, then up to 8.2 s more: the mail appears between about 7 and 15 s.
        WaitUntil(() => mail.obj_mail.activeSelf, 8.2f);
        Assert.Contains("MailManager.obj_mail: [Icon/mail]", Run("show"));

        Run("call MailManager Open_Mail");
        // The sender is found by the shown name and is never the first character in the list.
        Mail_Character who = mail.data_character.Single(c => c.character_name == mail.txt_name.text);
        Assert.NotSame(mail.data_character[0], who);
        Assert.Contains(mail.txt_info.text, who.character_script);
        Assert.Equal("Mail/mail_face_" + System.Array.IndexOf(mail.data_character, who), mail.img_face.sprite.name);
        // Opening alone completes the get-mail quest; the reward is 50 taps' worth of souls.
        BigInteger reward = gm.tap_soul * 50;
        Assert.Equal(reward.ToString(), mail.txt_reward.text);
        Assert.True(mail.obj_window.activeSelf);
        Assert.False(mail.obj_mail.activeSelf);
        Assert.Equal("1 / 1", gm.qm.txt_percent.text);
        Assert.Equal(1, gm.info.total_mail);

        BigInteger soul = gm.soul;
        Run("call MailManager Get_Reward");
        Assert.Equal(soul + reward, gm.soul);
        Assert.False(mail.obj_window.activeSelf);

        Run("wait 6.9");
        Assert.False(mail.obj_mail.activeSelf);
        WaitUntil(() => mail.obj_mail.activeSelf, 8.2f);
        Assert.True(mail.obj_mail.activeSelf);
    }

    [Fact]
    public void Ruby_fly_comes_in_50_to_60_s_and_gives_1_to_3_rubies()
    {
        GameManager gm = Main();
        RubyFly fly = gm.rubyfly;

        for (int round = 0; round < 2; round++)
        {
            // Absent at 49.9 s and shown within 10.2 s more; the second round checks it returns.
            Run("wait 49.9");
            Assert.False(fly.obj_rubyfly.activeSelf);
            WaitUntil(() => fly.obj_rubyfly.activeSelf, 10.2f);
            Assert.Contains("RubyFly.obj_rubyfly: [Icon/ruby]", Run("show"));

            int ruby = gm.ruby;
            Run("call RubyFly Get_Fly");
            Assert.InRange(gm.ruby - ruby, 1, 3);
            // One particle per ruby gained.
            Assert.Equal(gm.ruby - ruby, fly.eff_ruby.maxParticles);
            Assert.True(fly.eff_ruby.gameObject.activeSelf);
            Assert.True(fly.eff_round.activeSelf);
            Assert.False(fly.obj_rubyfly.activeSelf);
        }
    }
}
