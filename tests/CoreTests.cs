/*
 * Checks, through the Play harness, four things: a returning start fills every data table, the
 * spawned monster takes the stat row of the saved stage, the opening dialog types out over time,
 * and a damage pop-up is pooled and reused.
 */
using Keiwando.BigInteger;
using UnityEngine;
using Xunit;

public class CoreTests : Play
{
    [Fact]
    public void Main_fills_every_table_and_a_stage_monster_takes_its_row()
    {
        PlayerPrefs.SetInt("monster_lv", 5);
        GameManager gm = Main();
        ExcelParser ep = gm.ep;

        Assert.Equal(1000, ep.data_monster.Count);
        Assert.Equal(1000, ep.data_soul.Count);
        Assert.Equal(1000, ep.data_rp.Count);
        Assert.Equal(1000, ep.data_auto_soul.Count);
        Assert.Equal(1000, ep.data_quest_reward.Count);
        Assert.NotEmpty(ep.data_sword);
        Assert.NotEmpty(ep.data_sword_ability);
        Assert.NotEmpty(ep.data_sword_skin);
        Assert.All(new[] { ep.dialog_opening, ep.dialog_swordsmanship, ep.dialog_egoswordlv, ep.dialog_rebirth, ep.dialog_sword_stat,
            ep.dialog_magic_stone, ep.dialog_arti_belt, ep.dialog_arti_book, ep.dialog_arti_heart, ep.dialog_arti_eye }, Assert.NotEmpty);

        // With monster_lv 5, the live monster's hp and soul drop must equal row 5, and row 5 must
        // be tougher than row 4.
        Monster mob = gm.player.mob;
        Assert.Equal(5, ep.data_monster[5].key);
        Assert.Equal(new BigInteger(ep.data_monster[5].hp), mob.hp_origin);
        Assert.Equal(new BigInteger(ep.data_monster[5].drop_soul), mob.drop_soul);
        Assert.True(mob.hp_origin > new BigInteger(ep.data_monster[4].hp));
    }

    [Fact]
    public void A_first_start_types_the_first_line_of_the_opening_dialog()
    {
        Game.Start("main");
        DialogManager dm = GameManager.instance.dm;
        string first = GameManager.instance.ep.dialog_opening[0].line;

        Assert.True(dm.obj_dialog.activeSelf);
        // The first line is still being typed when the dialog opens, so it only matches after
        // three seconds.
        Assert.NotEqual(first, dm.txt_line.text);
        Run("wait 3");
        Assert.Equal(first, dm.txt_line.text);
    }

    [Fact]
    public void A_released_effect_goes_back_to_its_pool_and_is_handed_out_again()
    {
        Main();
        Run("tap");
        Eff_DmgPop first = System.Linq.Enumerable.Single(Engine.Objects, g => g.activeInHierarchy && g.GetComponent<Eff_DmgPop>() != null).GetComponent<Eff_DmgPop>();
        Assert.True(first.gameObject.activeSelf);

        // After 1.2 seconds the pop-up has been switched off, and the next tap must hand out that
        // same object again instead of a new one.
        Run("wait 1.2");
        Assert.False(first.gameObject.activeSelf);
        Run("tap");
        Assert.True(first.gameObject.activeSelf);
    }
}
