/*
 * Checks rebirth through RebirthManager: the rp offered at a stage, the stage-20 floor, what a
 * rebirth resets or keeps, the 200-ruby double rebirth and the tutorials after the first two
 * rebirths. At saves a stage, rubies and a rebirth count before Main loads the game. A successful
 * rebirth reloads the main scene with a new GameManager, so tests reread GameManager.instance
 * after the 2 s wait.
 */
using Keiwando.BigInteger;
using UnityEngine;
using Xunit;

public class RebirthTests : Play
{
    GameManager At(int stage, int ruby = 0, int rebirths = 0)
    {
        PlayerPrefs.SetInt("monster_lv", stage);
        PlayerPrefs.SetInt("highest_lv", stage);
        PlayerPrefs.SetInt("ruby", ruby);
        if (rebirths > 0) PlayerPrefs.SetInt("rebirth_count", rebirths);
        // Marking these tutorials seen keeps the sword-stat and magic-stone dialogs, started by
        // the first and second rebirths, from opening.
        if (rebirths >= 1) PlayerPrefs.SetInt("sword_stat_tutorial", 1);
        if (rebirths >= 2) PlayerPrefs.SetInt("magic_stone_tutorial", 1);
        return Main();
    }

    /// <summary>
    /// data_rp starts at stage 1, so stage 30 reads entry 29.
    /// </summary>
    static BigInteger Rp(GameManager gm, int stage) { return new BigInteger(gm.ep.data_rp[stage - 1].rp_acc); }

    [Fact]
    public void Open_shows_the_rp_of_the_stage_plus_rp_mult()
    {
        PlayerPrefs.SetInt("stat_rp_mult_lv", 2);
        GameManager gm = At(30);
        BigInteger rp = Rp(gm, 30);

        Run("call RebirthManager Open");

        Assert.True(gm.mm.win_rebirth.activeSelf);
        // Each rp_mult level adds a fifth of the base, divided first in integers: rp 12 gives 12 /
        // 5 = 2, times 2 levels = 4, total 16.
        Assert.Equal((rp + rp / 5 * 2).ToString(), gm.rebirth_mgr.txt_reward.text);
    }

    [Fact]
    public void Open_at_stage_0_shows_0()
    {
        GameManager gm = At(0);
        Run("call RebirthManager Open");
        // Stage 0 lies below the first data_rp entry; the offer shown is 0.
        Assert.Contains("RebirthManager.txt_reward: 0\n", Run("show"));
    }

    [Theory]
    [InlineData("Do_Rebirth")]
    [InlineData("Do_Rebirthx2")]
    public void Below_stage_20_rebirth_only_says_so(string method)
    {
        GameManager gm = At(19, 500);
        Run("call RebirthManager Open");

        Run("call RebirthManager " + method);
        Assert.Contains("MainManager.txt_msg_info: 20 스테이지 이후 환생이 가능합니다", Run("show"));
        // The extra 2 s shows no reload follows the message.
        Run("wait 2");

        Assert.Equal("main", Engine.sceneName);
        Assert.Equal(19, gm.sm.monster_lv);
        Assert.Equal(500, gm.ruby);
        Assert.Equal(0, gm.rebirth_mgr.rebirth_count);
    }

    [Fact]
    public void Rebirth_resets_the_run_and_keeps_rp_rubies_stats_and_stones()
    {
        PlayerPrefs.SetString("soul", "5000");
        PlayerPrefs.SetString("rp", "10");
        PlayerPrefs.SetInt("kill_count", 6);
        PlayerPrefs.SetInt("swordsmanship_lv", 7);
        PlayerPrefs.SetInt("stat_auto_soul_lv", 3);
        PlayerPrefs.SetInt("stat_atk_lv", 4);
        PlayerPrefs.SetInt("relic_grade_0", 2);
        PlayerPrefs.SetInt("relic_type_0", 1);
        PlayerPrefs.SetInt("quest_kind_num", 6);
        PlayerPrefs.SetInt("quest_grade", 2);
        // Quest kind 6, grade 2 is completed by this rebirth, as the quest asserts below show.
        GameManager gm = At(20, 50, 3);
        // The saved 10 rp is kept and the stage-20 rp added to it.
        BigInteger rp = Rp(gm, 20) + 10;

        Run("call RebirthManager Do_Rebirth");
        Assert.True(gm.rebirth_mgr.img_cover.gameObject.activeSelf);
        Run("wait 0.5");
        // Half a second in, the cover is partly faded and the scene not yet reloaded.
        Assert.InRange(gm.rebirth_mgr.img_cover.color.a, 0.3f, 0.99f);
        Assert.Equal("main", Engine.sceneName);
        Run("wait 2");

        gm = GameManager.instance;
        Assert.Equal("main", Engine.sceneName);
        Assert.Equal(rp, gm.rm.rp);
        Assert.Equal(50, gm.ruby);
        Assert.Equal(new BigInteger(0), gm.soul);
        Assert.Equal(0, gm.sm.monster_lv);
        Assert.Equal(1, gm.sm.kill_count);
        // Swordsmanship restarts at 1 and auto-soul at 0, while the attack stat and the slot-0
        // relic carry over.
        Assert.Equal(1, gm.st_swordsmanship.lv);
        Assert.Equal(0, gm.st_autosoul.lv);
        Assert.Equal(4, gm.st_atk_mult.lv);
        Assert.Equal(2, PlayerPrefs.GetInt("relic_grade_0"));
        Assert.Equal(4, gm.rebirth_mgr.rebirth_count);
        Assert.Equal(1, gm.qm.rebirth_count);
        Assert.True(gm.qm.obj_reward.activeSelf);
    }

    [Fact]
    public void Rebirthx2_pays_200_rubies_for_twice_the_rp()
    {
        GameManager gm = At(25, 250, 3);
        // With no rp_mult level, doubling the plain stage rp gives the total; 250 - 200 leaves 50
        // rubies.
        BigInteger rp = Rp(gm, 25);

        Run("call RebirthManager Do_Rebirthx2");
        Run("wait 2");

        gm = GameManager.instance;
        Assert.Equal(0, gm.sm.monster_lv);
        Assert.Equal(rp * 2, gm.rm.rp);
        Assert.Equal(50, gm.ruby);
        Assert.Equal(4, gm.rebirth_mgr.rebirth_count);
    }

    [Fact]
    public void Rebirthx2_with_199_rubies_does_nothing()
    {
        GameManager gm = At(25, 199);
        Run("call RebirthManager Open");

        Run("call RebirthManager Do_Rebirthx2");
        Run("wait 2");

        // The same instance and the still-open window show no reload took place.
        Assert.Same(gm, GameManager.instance);
        Assert.True(gm.mm.win_rebirth.activeSelf);
        Assert.Equal(25, gm.sm.monster_lv);
        Assert.Equal(199, gm.ruby);
        Assert.Equal(new BigInteger(0), gm.rm.rp);
    }

    [Fact]
    public void First_rebirth_teaches_sword_stats_and_second_magic_stones()
    {
        GameManager gm = At(20);
        Run("call RebirthManager Do_Rebirth");
        Run("wait 2");
        gm = GameManager.instance;
        // The dialog line must start with the text shown so far, which may be only partly typed
        // out.
        Assert.StartsWith(gm.dm.txt_line.text, gm.ep.dialog_sword_stat[0].line);
        EndDialog();
        Assert.True(gm.mm.win_sword.activeSelf);

        Run("quit");
        // The rebirth reset monster_lv, so stage 20 is saved again before the restart.
        PlayerPrefs.SetInt("monster_lv", 20);
        gm = Main();
        Assert.False(gm.dm.obj_dialog.activeSelf);
        Run("call RebirthManager Do_Rebirth");
        Run("wait 2");
        gm = GameManager.instance;
        Assert.Equal(2, gm.rebirth_mgr.rebirth_count);
        Assert.StartsWith(gm.dm.txt_line.text, gm.ep.dialog_magic_stone[0].line);
        EndDialog();
        Assert.True(gm.mm.win_relic.activeSelf);
        Assert.False(gm.mm.win_sword.activeSelf);
    }
}
