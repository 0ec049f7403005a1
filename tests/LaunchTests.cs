/*
 * Plays the game the way a player would across scenes and restarts. It covers the opening comic
 * through loading into main, the dialogs, saving on quit and through the cloud file, the
 * once-per-run ad window, the info panel, data clearing, the sound option and the main-screen
 * menus. State packs the values a save should keep into one string, so a before and an after
 * compare whole, and Progress builds such a state through ordinary commands. Quit followed by Main
 * stands for closing and reopening the app within one test.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LaunchTests : Play
{
    [Fact]
    public void Opening_comic_goes_cut_by_cut_through_loading_to_main()
    {
        Game.Start("opening");
        // The comic starts on page 0 cut 1 in the first image slot, and each Next_Page shows the
        // next cut.
        Assert.Contains("img_cartoon0: [Opening/page_0_cut_1]", Run("show"));
        Run("call OpeningManager Next_Page");
        Assert.Contains("img_cartoon1: [Opening/page_0_cut_2]", Run("show"));
        // Sixteen presses in all reach page 6 cut 2; three more leave the comic for the loading
        // scene.
        for (int i = 0; i < 15; i++) Run("call OpeningManager Next_Page");
        Assert.Contains("img_cartoon0: [Opening/page_6_cut_2]", Run("show"));
        for (int i = 0; i < 3; i++) Run("call OpeningManager Next_Page");

        Assert.Equal("LoadingScene", Engine.sceneName);
        // Finishing the comic sets a default player name, which later appears as the speaker name
        // on the player's dialog lines.
        Assert.Equal("나", PlayerPrefs.GetString("player_name"));
        Assert.Contains("LoadingSceneManager.txt_tip: TIP: ", Run("show"));
        Assert.NotNull(Game.Find<LoadingSceneManager>().ani_monster.runtimeAnimatorController);
        // After 0.2 seconds the loading bar is partway filled but the scene has not switched;
        // three more seconds reach main.
        Run("wait 0.2");
        Assert.Equal("LoadingScene", Engine.sceneName);
        Image bar = Engine.Objects.First(g => g.name == "LoadingSceneManager.progressBar").GetComponent<Image>();
        Assert.InRange(bar.fillAmount, 0.1f, 0.99f);
        Run("wait 3");
        Assert.Equal("main", Engine.sceneName);

        DialogManager dm = GameManager.instance.dm;
        int player_line = GameManager.instance.ep.dialog_opening.FindIndex(d => d.actor == Dialog_Character.Actor.player);
        // Each line needs two presses, one to finish typing and one to start the next. So 2 ×
        // player_line presses leave the first player line on screen.
        for (int i = 0; i < 2 * player_line; i++) Run("call DialogManager Next_Line");
        Assert.Equal("나", dm.txt_name.text);
    }

    [Fact]
    public void First_start_plays_the_opening_dialog_line_by_line()
    {
        Game.Start("main");
        DialogManager dm = GameManager.instance.dm;
        Assert.True(dm.obj_dialog.activeSelf);
        string first = GameManager.instance.ep.dialog_opening[0].line;
        Assert.NotEqual(first, dm.txt_line.text);

        // The first press finishes typing the first line; the second starts the next one, so only
        // its first character is shown.
        Run("call DialogManager Next_Line");
        Assert.Equal(first, dm.txt_line.text);
        Run("call DialogManager Next_Line");
        Assert.Equal(GameManager.instance.ep.dialog_opening[1].line.Substring(0, 1), dm.txt_line.text.Substring(0, 1));
        for (int i = 0; i < 2 * GameManager.instance.ep.dialog_opening.Count && dm.obj_dialog.activeSelf; i++) Run("call DialogManager Next_Line");
        Assert.False(dm.obj_dialog.activeSelf);
    }

    static string State()
    {
        GameManager gm = GameManager.instance;
        return string.Join("|", gm.soul, gm.ruby, gm.sm.monster_lv, gm.sm.kill_count, gm.st_swordsmanship.lv, gm.rm.rp, gm.rm.ms,
            gm.rm.relic[0].grade, gm.qm.txt_quest_goal.text, gm.buff_tm100.ea, gm.buff_pwup.ea,
            gm.info.total_touch, gm.info.total_mob_kill, gm.swm.ego_sword_lv);
    }

    void Progress()
    {
        PlayerPrefs.SetString("soul", "5000");
        PlayerPrefs.SetString("rp", "500");
        PlayerPrefs.SetInt("ruby", 500);
        PlayerPrefs.SetInt("monster_lv", 3);
        Main();
        Run("call Stat_Swordsmanship LvUp");
        Run("call Buff_Time100 Buy");
        Run("call Buff_PowerUp Buy");
        Run("call Buff_PowerUp Buy");
        // Buying two attack potions and using one leaves one in stock and one running, which the
        // restart test checks with is_on.
        Run("call Buff_PowerUp Use");
        Run("call RelicManager Open");
        Run("call RelicManager Do_RpBox");
        for (int i = 0; i < 30; i++) Run("tap");
        Run("wait 2");
    }

    [Fact]
    public void Progress_is_kept_after_quit_and_restart()
    {
        Progress();
        string before = State();
        Run("quit");

        Main();
        Assert.Equal(before, State());
        Assert.True(GameManager.instance.buff_pwup.is_on);
    }

    [Fact]
    public void Cloud_save_is_loaded_back_on_another_start()
    {
        Progress();
        // Progress already wrote cloud_save.json into this test's save folder, and its first relic
        // grade must match the live, non-zero one.
        string cloud = System.IO.File.ReadAllText(System.IO.Path.Combine(save_dir, "cloud_save.json"));
        Assert.NotEqual(0, GameManager.instance.rm.relic[0].grade);
        Assert.Equal(GameManager.instance.rm.relic[0].grade, JsonUtility.FromJson<PlayerData>(cloud).relic_grade[0]);
        Run("call CloudButton SaveData");
        string saved = State();
        Run("quit");
        // With every PlayerPref wiped, a fresh main starts at 0 ruby. LoadData then restores the
        // cloud copy, and three seconds later the game is back in main with the saved State.
        PlayerPrefs.DeleteAll();

        Main();
        Assert.Equal(0, GameManager.instance.ruby);
        Run("call CloudButton LoadData");
        Run("wait 3");
        Assert.Equal("main", Engine.sceneName);
        Assert.Equal(saved, State());
    }

    [Fact]
    public void Ad_window_shows_once_a_run_and_rebirth_button_after_its_tutorial()
    {
        MainManager mm = Main().mm;
        // The ad window opens on the first main of a run, and the rebirth button stays hidden
        // until rebirth_tutorial is set.
        Assert.True(mm.win_current_ad.activeSelf);
        Assert.False(mm.btn_rebirth.activeSelf);

        PlayerPrefs.SetInt("rebirth_tutorial", 1);
        // Reloading the scene inside the same run must not show the ad window again; after quit, a
        // new run shows it once more.
        Run("call GameManager MoveScene");
        Run("wait 0.1");
        mm = GameManager.instance.mm;
        Assert.False(mm.win_current_ad.activeSelf);
        Assert.True(mm.btn_rebirth.activeSelf);

        Run("quit");
        Assert.True(Main().mm.win_current_ad.activeSelf);
    }

    [Fact]
    public void Info_panel_shows_the_totals_and_quit_saves_them()
    {
        PlayerPrefs.SetInt("monster_lv", 10);
        PlayerPrefs.SetInt("highest_lv", 12);
        PlayerPrefs.SetInt("rebirth_count", 3);
        PlayerPrefs.SetInt("total_mob_kill", 40);
        PlayerPrefs.SetInt("total_boss_kill", 4);
        PlayerPrefs.SetInt("total_skill", 5);
        PlayerPrefs.SetInt("total_ad_view", 6);
        PlayerPrefs.SetInt("total_quest_clear", 7);
        PlayerPrefs.SetInt("total_mail", 8);
        // 3660 saved seconds plus about one second spent by the test give 3661 seconds, one hour,
        // one minute and one second.
        PlayerPrefs.SetFloat("playtime", 3660);
        GameManager gm = Main();
        Run("call win_info SetActive true");
        for (int i = 0; i < 3; i++) Run("tap");
        Run("wait 1");

        string show = Run("show");
        foreach (string line in new[] { "info_highest_stage: 12", "info_atk_power: " + gm.attack_power, "info_crit_chance: 1.0%",
            "info_crit_dmg: 200%", "info_tap_soul: " + gm.tap_soul, "info_rebirth_count: 3", "info_total_touch: 3",
            "info_total_mob_kill: 40", "info_total_boss_kill: 4", "info_total_skill: 5", "info_total_ad_view: 6",
            "info_total_quest_clear: 7", "info_total_mail: 8", "info_total_play_time: 1시간 1분 1초", "DevManager.txt_touch: 3/s" })
            Assert.Contains(line, show);

        List<string> logs = Logs(() => Run("quit"));
        // play_time=61.01 is the start of 3661 seconds divided by 60, hence StartsWith. Quit also
        // saves total_touch as the string "3".
        Assert.Contains(logs, l => l.StartsWith("Analytics: player_data stage=12 sword_lv=0 play_time=61.01"));
        Assert.Equal("3", PlayerPrefs.GetString("total_touch"));
    }

    [Fact]
    public void Clear_data_starts_over_at_stage_zero_without_the_dialog()
    {
        PlayerPrefs.SetString("soul", "5000");
        PlayerPrefs.SetInt("ruby", 500);
        PlayerPrefs.SetInt("monster_lv", 7);
        PlayerPrefs.SetInt("swordsmanship_lv", 9);
        Main();
        // Clear_Data resets the saved stage, currencies and swordsmanship level, and after the
        // reload the opening dialog does not play again.
        Run("call GameManager Clear_Data");
        Run("wait 0.1");

        GameManager gm = GameManager.instance;
        Assert.Equal("0|0|0|1", string.Join("|", gm.soul, gm.ruby, gm.sm.monster_lv, gm.st_swordsmanship.lv));
        Assert.Contains("SpawnManager.txt_stage: 스테이지 0 ", Run("show"));
        Assert.False(gm.dm.obj_dialog.activeSelf);
    }

    [Fact]
    public void Sound_option_mutes_every_sound_and_is_kept()
    {
        GameManager gm = Main();
        Run("call OptionManager Sound_Control");
        // One Sound_Control call mutes every source OptionManager keeps, and the setting outlasts
        // quit; a second call unmutes them and changes the label.
        Assert.All(Game.Find<OptionManager>().all_audio, a => Assert.True(a.mute));
        Run("call win_option SetActive true");
        Assert.Contains("OptionManager.txt_sound: 소리 꺼짐", Run("show"));
        Run("quit");

        gm = Main();
        Assert.True(gm.as_cash.mute);
        Run("call OptionManager Sound_Control");
        Assert.False(gm.as_slash[0].mute);
        Assert.Equal("소리 켜짐", Game.Find<OptionManager>().txt_sound.text);
        Run("call OptionManager QuitGame");
        Assert.True(Engine.quitRequested);
    }

    [Fact]
    public void Main_screen_icons_popups_and_menu()
    {
        MainManager mm = Main().mm;
        // Each Open_Close_Icons call flips the icon bar and, while it is hidden, swaps the button
        // to the Open sprite.
        Run("call MainManager Open_Close_Icons");
        Assert.False(mm.obj_icons.activeSelf);
        Assert.Equal("UI/Btn_3x1_Icon_Open", mm.img_btn_hide_icon.sprite.name);
        Run("call MainManager Open_Close_Icons");
        Assert.True(mm.obj_icons.activeSelf);

        Run("call MainManager Pop_Message 안녕");
        Run("call MainManager Pop_Chat_Bubble 반가워");
        string show = Run("show");
        Assert.Contains("MainManager.txt_msg_info: 안녕", show);
        Assert.Contains("MainManager.txt_chat_bubble: 반가워", show);
        Run("wait 2");
        Assert.False(mm.obj_meesage.activeSelf || mm.obj_chat_bubble.activeSelf);

        Run("call win_stat SetActive true");
        Run("call tab_soul SetActive false");
        Run("call tab_ruby SetActive true");
        // Close_All_Window closes the stat window and resets its tabs, so reopening it shows the
        // soul tab, not the ruby tab left open.
        Run("call MainManager Close_All_Window");
        Assert.False(mm.win_stat.activeSelf);
        Run("call win_stat SetActive true");
        Assert.True(Shown("tab_soul"));
        Assert.False(Shown("tab_ruby"));
    }

    [Fact]
    public void A_dialog_end_opens_its_window()
    {
        // A rebirth count of 1 makes main start with the sword_stat dialog, with its first
        // character already typed.
        PlayerPrefs.SetInt("rebirth_count", 1);
        GameManager gm = Main();
        Assert.True(gm.dm.obj_dialog.activeSelf);
        Assert.Equal(gm.ep.dialog_sword_stat[0].line.Substring(0, 1), gm.dm.txt_line.text);
        for (int i = 0; i < 2 * gm.ep.dialog_sword_stat.Count; i++) Run("call DialogManager Next_Line");
        Assert.False(gm.dm.obj_dialog.activeSelf);
        // Ending that dialog opens the sword window without recording it as current_window.
        Assert.True(gm.mm.win_sword.activeSelf);
        Assert.Null(gm.mm.current_window);
    }
}
