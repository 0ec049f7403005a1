/*
 * Checks that one tap on a fresh main scene damages the monster and pays exactly one tap's worth
 * of souls.
 */
using Keiwando.BigInteger;
using Xunit;

public class StartTests : Play
{
    [Fact]
    public void First_tap_on_main_hurts_the_monster_and_pays_souls()
    {
        GameManager gm = Main();
        BigInteger hp = gm.player.mob.hp;

        Assert.Equal("ok", Run("tap"));

        Assert.True(gm.player.mob.hp < hp);
        Assert.Equal(gm.tap_soul, gm.soul);
        Assert.Contains("MonsterInfo.txt_hp: " + gm.player.mob.hp, Run("show"));
    }
}
