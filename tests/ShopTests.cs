/*
 * Checks the shop, the purchase handler, the mail ad option, Play Games sign-in and the cheat
 * panel where the store declines payment and sign-in fails. Buy buttons are pressed through "call
 * Purchaser" with their log lines collected by Logs; granted purchases come from Paid, which hands
 * ProcessPurchase a consumable product directly as if payment had gone through. Several asserts
 * join values with "|" to compare them in one go, and some tests quit and restart to check grants
 * were saved.
 */
using System.Collections.Generic;
using System.Linq;
using CompleteProject;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests : Play
{
    static void Paid(string id)
    {
        Game.Find<Purchaser>().ProcessPurchase(new PurchaseEventArgs(new Product(id, ProductType.Consumable)));
    }

    [Fact]
    public void Every_buy_button_reaches_the_store_and_grants_nothing_unpaid()
    {
        GameManager gm = Main();
        // Buy_ methods are found by reflection; the count pins them at 16.
        string[] buys = typeof(Purchaser).GetMethods().Select(m => m.Name).Where(n => n.StartsWith("Buy_")).ToArray();
        Assert.Equal(16, buys.Length);
        foreach (string buy in buys)
        {
            // The product id is the method name after the Buy_ prefix.
            string id = buy.Substring(4);
            List<string> logs = Logs(() => Run("call Purchaser " + buy));
            Assert.Contains("OnPurchaseFailed: FAIL. Product: '" + id + "', PurchaseFailureReason: PaymentDeclined", logs);
        }
        // Rubies, total cash, both potion counts and hold-attack stay at their defaults after
        // every declined buy.
        Assert.Equal("0|0|0|0|False", string.Join("|", gm.ruby, gm.info.total_cash, gm.buff_pwup.ea, gm.buff_tm100.ea, gm.push_attack));
        Assert.Equal(new[] { "RestorePurchases FAIL. Not supported on this platform. Current = LinuxPlayer" }, Logs(() => Run("call Purchaser RestorePurchases")));
    }

    [Fact]
    public void Shop_items_show_name_rubies_and_price()
    {
        Main();
        Run("call win_shop SetActive true");
        string show = Run("show");
        Assert.Contains("Cash_ruby_1200.txt_head: 루비 1,200개\nCash_ruby_1200.txt_info: 루비 1,200 개를 구매합니다\nCash_ruby_1200.txt_cost: ￦ 5,000", show);
        Assert.Contains("Cash_ruby_220.img_icon: [Icon/ruby_220]", show);
    }

    [Fact]
    public void Paid_ruby_pack_adds_rubies_and_total_cash()
    {
        GameManager gm = Main();
        Paid("ruby_2500");
        // ruby_2500 adds 2500 rubies and 9900 cash; ruby_50000 then brings cash to 169900, adding
        // 160000.
        Assert.Equal("2500|9900|2,500", string.Join("|", gm.ruby, gm.info.total_cash, gm.txt_ruby.text));
        Paid("ruby_50000");
        Assert.Equal(52500, PlayerPrefs.GetInt("ruby"));
        Assert.Equal(169900, PlayerPrefs.GetInt("total_cash"));
    }

    [Fact]
    public void Paid_hold_and_auto_attack_turn_them_on()
    {
        GameManager gm = Main();
        Paid("push_attack");
        Assert.True(gm.push_attack);
        Assert.True(gm.am.btn_push_atk.activeSelf);
        Assert.Equal("끄기", gm.am.txt_push_atk.text);

        Paid("auto_attack_max");
        // Auto attack jumps to its top level; the two items add 19800 to total_cash.
        Assert.Equal(gm.st_autoatk.max_lv, gm.st_autoatk.lv);
        Assert.Equal("MAX", gm.st_autoatk.menu.txt_cost.text);
        Assert.Equal(19800, gm.info.total_cash);
        Run("quit");

        gm = Main();
        Assert.True(gm.push_attack);
        Assert.Equal(gm.st_autoatk.max_lv, gm.st_autoatk.lv);
    }

    [Fact]
    public void Paid_hero_legacy_gives_hold_and_auto_attack()
    {
        GameManager gm = Main();
        Paid("hero_legacy");
        Assert.True(gm.push_attack);
        Assert.Equal(gm.st_autoatk.max_lv, gm.st_autoatk.lv);
        Assert.Equal(15000, gm.info.total_cash);
    }

    [Fact]
    public void Paid_packs_give_rubies_potions_and_lock_themselves()
    {
        GameManager gm = Main();
        Paid("newyear_pack_2");
        // The new-year pack gives 16000 rubies and 100 of each potion but locks neither other
        // pack.
        Assert.Equal("16000|100|100|49000", string.Join("|", gm.ruby, gm.buff_pwup.ea, gm.buff_tm100.ea, gm.info.total_cash));
        Assert.False(gm.cash_mgr.newbie_pack_locker.activeSelf || gm.cash_mgr.vet_pack_locker.activeSelf);

        Paid("newbie_pack");
        // newbie_pack adds 1700 rubies and 10 of each potion; vet_pack adds 3400 and 20, the two
        // costing 14900 together (63900 - 49000).
        Assert.Equal("17700|110|110", string.Join("|", gm.ruby, gm.buff_pwup.ea, gm.buff_tm100.ea));
        Assert.True(gm.cash_mgr.newbie_pack_locker.activeSelf);
        Assert.False(gm.cash_mgr.vet_pack_locker.activeSelf);

        Paid("vet_pack");
        Assert.Equal("21100|130|130|63900", string.Join("|", gm.ruby, gm.buff_pwup.ea, gm.buff_tm100.ea, gm.info.total_cash));
        Assert.True(gm.cash_mgr.vet_pack_locker.activeSelf);
        Run("quit");

        gm = Main();
        Assert.True(gm.cash_mgr.newbie_pack_locker.activeSelf && gm.cash_mgr.vet_pack_locker.activeSelf);
    }

    [Fact]
    public void Unknown_paid_product_grants_nothing()
    {
        GameManager gm = Main();
        List<string> logs = Logs(() => Paid("ruby_999"));
        // Only the one failure line is logged.
        Assert.Equal(new[] { "ProcessPurchase: FAIL. Unrecognized product: 'ruby_999'" }, logs);
        Assert.Equal(0, gm.ruby + gm.info.total_cash);
    }

    [Fact]
    public void Mail_is_always_a_normal_one_without_ads()
    {
        MailManager mail = Main().mail_mgr;
        for (int i = 0; i < 3; i++)
        {
            // 16 s is past the latest mail time, so each round a mail is waiting.
            Run("wait 16");
            Assert.True(mail.obj_mail.activeSelf);
            Assert.False(mail.king);
            Assert.True(mail.obj_normal_menu.activeSelf);
            Assert.False(mail.obj_king_menu.activeSelf);
            Run("call MailManager Open_Mail");
            Run("call MailManager Get_Reward");
        }
    }

    [Fact]
    public void Play_games_sign_in_is_refused_and_asked_again()
    {
        List<string> logs = Logs(() => Main());
        Assert.Contains("GPGS LOGIN FAIL", logs);
        Assert.False(Game.Find<GpgsManager>().is_gpgs_login);

        // Opening achievements while signed out retries sign-in instead of showing the
        // achievements UI.
        logs = Logs(() => Run("call GpgsManager Open_Gpgs_Achievement"));
        Assert.Contains("GPGS LOGIN FAIL", logs);
        Assert.DoesNotContain(logs, l => l.Contains("achievements UI"));
    }

    [Fact]
    public void Cheat_panel_buttons_do_what_they_say()
    {
        GameManager gm = Main();
        Cheat cheat = Game.Find<Cheat>();
        Run("call Cheat Open_Window");
        Assert.True(cheat.obj_cheat_ui.activeSelf);
        Run("call Cheat Open_Window");
        Assert.False(cheat.obj_cheat_ui.activeSelf);

        Keiwando.BigInteger.BigInteger atk = gm.attack_power;
        Run("call Cheat Cheat_Atk_x1000");
        // The first cheat raises attack to 101 times its start, the second adds 100000 times the
        // start, giving 100101.
        Assert.Equal(atk * 101, gm.attack_power);
        Run("call Cheat Cheat_Atk_x10000");
        Assert.Equal(atk * 100101, gm.attack_power);

        foreach (string c in new[] { "Cheat_Stage_Jump", "Cheat_MS", "cheat_rp_1000", "Cheat_Ruby", "Cheat_Kill", "Cheat_Touch", "Cheat_Soul_100000", "Cheat_Push_Attack" })
            Run("call Cheat " + c);
        // In order: stage, magic stones, rp, rubies, monster kills, taps, souls, hold-attack.
        Assert.Equal("10|100000|100000000|100000|100000000|100000000000000000|1000000000000000000000|True",
            string.Join("|", gm.sm.monster_lv, gm.rm.ms, gm.rm.rp, gm.ruby, gm.info.total_mob_kill, gm.info.total_touch, gm.soul, gm.push_attack));
        Assert.Contains("SpawnManager.txt_stage: 스테이지 10 ", Run("show"));
        Run("call Cheat Cheat_Soul_1000");
        Assert.Equal("0", gm.soul.ToString());
    }
}
