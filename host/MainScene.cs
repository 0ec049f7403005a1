// The scene "main": every script of the game wired to each other with its inspector values.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Scene;

/// <summary>
/// Build creates each script with Scene.Add, which fills the script's unset UI fields with leaf
/// objects. It then overwrites, shares, hides or regroups those leaves into windows. The static
/// helpers at the bottom build the repeated entries: achievements, monsters, worlds, floor blocks,
/// artifacts, stats, potions, letters and shop packs.
/// </summary>
static class MainScene
{
    public static void Build()
    {
        // The GameManager is created first, and most managers below are stored on its fields
        // (gm.ep, gm.swm, gm.sm, gm.bm...). Those fields are how the scripts in this scene reach
        // each other.
        var gm = Add<GameManager>("GameManager");
        gm.ep = Add<ExcelParser>("ExcelParser");
        gm.nc = Add<NumberChanger>("NumberChanger");
        // Each sound kind gets three AudioSources named with a 0 to 2 suffix under the
        // GameManager, e.g. GameManager.as_slash0 to as_slash2. Near the end all nine are gathered
        // into option.all_audio.
        gm.as_slash = Many<AudioSource>("GameManager.as_slash", 3, gm.transform);
        gm.as_crit = Many<AudioSource>("GameManager.as_crit", 3, gm.transform);
        gm.as_dead = Many<AudioSource>("GameManager.as_dead", 3, gm.transform);
        // Scene.Fill creates unset GameObject fields hidden, so the attack button has to be
        // switched on here.
        gm.btn_atk.SetActive(true);
        gm.txt_current_speed.text = "x1";

        // 창: 대화가 끝나면 열리거나 메뉴 버튼으로 여는 것들
        GameObject win_stat = Go("win_stat", null, false), win_sword = Go("win_sword", null, false), win_relic = Go("win_relic", null, false);
        // The seven windows are root objects that start hidden. The tab objects below are children
        // of win_stat, so they can show only inside that window.
        GameObject win_rebirth = Go("win_rebirth", null, false), win_shop = Go("win_shop", null, false), win_info = Go("win_info", null, false), win_option = Go("win_option", null, false);
        GameObject[] stat_tabs = { Go("tab_soul", win_stat.transform, false), Go("tab_rp", win_stat.transform, false), Go("tab_ruby", win_stat.transform, false) };
        // win_stat's Menu gets the three tabs in order: soul, rp, ruby. The Stat calls below use
        // that index (0, 1, 2) to pick the tab a stat goes into.
        var stat_menu = win_stat.AddComponent<Menu>();
        stat_menu.reset = true;
        stat_menu.windows = stat_tabs;

        gm.swm = Add<SwordManager>("SwordManager");
        gm.swm.ego_sword_lv_savename = "ego_sword_lv";
        gm.skm = Add<SwordSkinManager>("SwordSkinManager");
        gm.sam = Add<SwordAbilityManager>("SwordAbilityManager");
        gm.tm = Add<TempleManager>("TempleManager");
        gm.ach_mgr = Add<AchievementManager>("AchievementManager");
        // Each kind gets three achievements whose save keys are the kind plus an index, e.g.
        // ach_kill_0, ach_kill_1 and ach_kill_2.
        gm.ach_mgr.ach_touch = Achievements("ach_touch");
        gm.ach_mgr.ach_kill = Achievements("ach_kill");
        gm.ach_mgr.ach_quest = Achievements("ach_quest");
        gm.ach_mgr.ach_rebirth = Achievements("ach_rebirth");
        gm.ach_mgr.ach_skill = Achievements("ach_skill");

        var pool = Add<ObjectPoolManager>("ObjectPoolManager");
        pool.damage_pop_folder.SetActive(true);
        // Prefab hands each effect object to Engine.MakePrefab. That takes the effect out of the
        // scene, so the pool receives a template rather than a shown object.
        pool.slash_prefab = Prefab<Eff_Slash>("Eff_Slash");
        pool.touch_prefab = Prefab<Eff_Touch>("Eff_Touch");
        pool.dmgpop_prefab = Prefab<Eff_DmgPop>("Eff_DmgPop");
        // These components go onto the same objects that were handed to MakePrefab, so they are
        // part of the templates the pool holds.
        pool.dmgpop_prefab.gameObject.AddComponent<RectTransform>();
        pool.dmgpop_prefab.gameObject.AddComponent<Rigidbody>();
        pool.dead_prefab = Prefab<Eff_Dead>("Eff_Dead");
        pool.dead_prefab.gameObject.AddComponent<ParticleSystem>();
        pool.swordline_prefab = Prefab<Eff_SwordLine>("Eff_SwordLine");
        pool.swordline1_prefab = Prefab<Eff_SwordLine1>("Eff_SwordLine1");
        pool.swordline2_prefab = Prefab<Eff_SwordLine2>("Eff_SwordLine2");
        pool.swordline3_prefab = Prefab<Eff_SwordLine3>("Eff_SwordLine3");

        var soul_attack = Add<SoulAttack>("SoulAttack");
        soul_attack.percent_origin = 100;

        // 몬스터 두 마리가 화면 위의 정보 창 하나를 같이 쓴다
        GameObject info_panel = Go("MonsterInfo");
        var player = Add<Player>("Player");
        player.eff_dash_slash = new[] { Go("Player.eff_dash_slash0", player.transform, false), Go("Player.eff_dash_slash1", player.transform, false) };
        // The loop replaces the leaves Fill made for each Monster. On the first pass, mobs[0] gets
        // new hp, name and boss-time leaves under the panel; the boss-time leaf starts hidden. On
        // the second pass, mobs[1] takes those same objects from mobs[0], so both monsters write
        // into one set of texts and one hp bar.
        Monster[] mobs = { Add<Monster>("Monster1"), Add<Monster>("Monster2") };
        foreach (Monster m in mobs)
        {
            m.obj_monster_info = info_panel;
            m.img_hp = m == mobs[0] ? Leaf<Image>("MonsterInfo.img_hp", info_panel.transform) : mobs[0].img_hp;
            m.txt_hp = m == mobs[0] ? Leaf<Text>("MonsterInfo.txt_hp", info_panel.transform) : mobs[0].txt_hp;
            m.txt_name = m == mobs[0] ? Leaf<Text>("MonsterInfo.txt_name", info_panel.transform) : mobs[0].txt_name;
            m.txt_boss_time = m == mobs[0] ? Leaf<Text>("MonsterInfo.txt_boss_time", info_panel.transform, false) : mobs[0].txt_boss_time;
        }
        // The first monster is the player's current target and also gm.mob. The second waits 10
        // units further right: x 12 against x 2.
        player.mob = gm.mob = mobs[0];
        player.wait_mob = mobs[1];
        mobs[0].transform.position = new Vector3(2, 0, 0);
        mobs[1].transform.position = new Vector3(12, 0, 0);

        var info = gm.info = Add<InfoManager>("InfoManager");
        var mob_data = Add<MobData>("MobData");
        // Mob derives mob_code from the enum name, e.g. mob_list.slime gives "slime". The name and
        // dead color are given per entry, and this table lists all fifteen kinds.
        mob_data.mob_data = new[]
        {
            Mob(mob_list.slime, "슬라임", new Color(0.3f, 0.9f, 0.3f)), Mob(mob_list.goblin, "고블린", Color.green), Mob(mob_list.wolf, "늑대", Color.gray),
            Mob(mob_list.skeleton, "스켈레톤", Color.white), Mob(mob_list.ghost, "유령", Color.white), Mob(mob_list.orc, "오크", Color.green),
            Mob(mob_list.golem, "골렘", Color.gray), Mob(mob_list.harpy, "하피", Color.yellow), Mob(mob_list.lizardman, "리자드맨", Color.green),
            Mob(mob_list.mummy, "미라", Color.yellow), Mob(mob_list.scorpion, "전갈", Color.red), Mob(mob_list.sandworm, "샌드웜", Color.yellow),
            Mob(mob_list.sharkman, "샤크맨", Color.blue), Mob(mob_list.kraken, "크라켄", Color.blue), Mob(mob_list.dragon_red, "레드 드래곤", Color.red),
        };
        var sm = gm.sm = Add<SpawnManager>("SpawnManager");
        sm.mob_data = mob_data;
        // world_name, wml and bossinfo each have five entries and line up by index. Each boss kind
        // is one of its own world's three kinds, e.g. world 0 lists slime, goblin and wolf, and
        // its boss is the wolf entry.
        sm.world_name = new[] { "초록 들판", "망자의 숲", "거인의 협곡", "모래 사막", "심해 신전" };
        sm.wml = new[]
        {
            World(mob_list.slime, mob_list.goblin, mob_list.wolf), World(mob_list.skeleton, mob_list.ghost, mob_list.orc),
            World(mob_list.golem, mob_list.harpy, mob_list.lizardman), World(mob_list.mummy, mob_list.scorpion, mob_list.sandworm),
            World(mob_list.sharkman, mob_list.kraken, mob_list.sharkman),
        };
        sm.bossinfo = new[]
        {
            Mob(mob_list.wolf, "늑대왕 펜리르", Color.gray), Mob(mob_list.ghost, "망령 군주", Color.white), Mob(mob_list.golem, "거인 골렘", Color.gray),
            Mob(mob_list.sandworm, "사막의 포식자", Color.yellow), Mob(mob_list.kraken, "심연의 크라켄", Color.blue),
        };
        // The SpawnManager writes into the player's kill-count text instead of the leaf Fill made
        // for it.
        sm.txt_killcount = player.txt_killcount;
        // The cover starts hidden and fully transparent black (alpha 0).
        sm.img_cover.gameObject.SetActive(false);
        sm.img_cover.color = new Color(0, 0, 0, 0);

        var bm = gm.bm = Add<BackGroundManager>("BackGroundManager");
        // Nine floor blocks sit at y = -3, at x = -12 + 3i: -12, -9 and so on up to 12. Five walls
        // sit at y = 1, at x = -16 + 8i: -16, -8, 0, 8, 16.
        bm.floor_block = Enumerable.Range(0, 9).Select(i => Block("floor_" + i, -12 + 3 * i, -3)).ToArray();
        bm.wall = Enumerable.Range(0, 5).Select(i => Block("wall_" + i, -16 + 8 * i, 1)).ToArray();
        // "First" is the rightmost piece and "last" the leftmost. floor_block[8] is at x 12 and
        // floor_block[0] at x -12; wall[4] is at x 16 and wall[0] at x -16.
        bm.first_block = bm.floor_block[8];
        bm.last_block = bm.floor_block[0];
        bm.first_wall = bm.wall[4];
        bm.last_wall = bm.wall[0];

        var rm = gm.rm = Add<RelicManager>("RelicManager");
        rm.obj_relic = win_relic;
        // Six relic objects are parented under the relic window, start hidden and each hold a
        // reference back to the RelicManager. max_slot follows the array length, so it is 6.
        rm.relic = Enumerable.Range(0, 6).Select(i => Add<Relic>("Relic" + i, win_relic.transform)).ToArray();
        foreach (Relic r in rm.relic)
        {
            r.rm = rm;
            r.gameObject.SetActive(false);
        }
        rm.max_slot = rm.relic.Length;
        // The slot opening costs have six entries, one per relic slot, and the first two slots
        // cost 0. The tables below have seven entries each, indexed 0 to 6.
        rm.data_slot_open_cost = new[] { 0, 0, 100, 200, 400, 800 };
        rm.data_atk_mult = new[] { 0, 100, 200, 400, 800, 1600, 3200 };
        rm.data_atk_bonus = new[] { 0, 10, 30, 100, 300, 1000, 3000 };
        rm.data_crit_chance = new[] { 0f, 0.5f, 1f, 2f, 3f, 5f, 8f };
        rm.data_soul_mult = new[] { 0, 100, 200, 400, 800, 1600, 3200 };
        rm.data_soul_atk_charge = new[] { 0f, 5f, 10f, 20f, 40f, 80f, 160f };
        rm.data_crit_mult = new[] { 0, 100, 200, 400, 800, 1600, 3200 };
        rm.data_relic_sell_reward = new[] { 0, 10, 20, 40, 80, 160, 320 };
        rm.data_relic_upgrade_chance = new[] { 100f, 90f, 70f, 50f, 30f, 10f, 0f };
        rm.data_upgrade_cost = new[] { 0, 50, 100, 200, 400, 800, 0 };
        rm.data_reforge_cost = new[] { 0, 10, 20, 40, 80, 160, 320 };
        // Each box's chance table sums to 100. rp box: 60+25+10+4+1. ruby box 0: 30+40+20+7+3.
        // ruby box 1: 30+40+20+8+2.
        rm.data_rp_box_chance = new[] { 0f, 60f, 25f, 10f, 4f, 1f, 0f };
        rm.data_ruby_box_0_chance = new[] { 0f, 30f, 40f, 20f, 7f, 3f, 0f };
        rm.data_ruby_box_1_chance = new[] { 0f, 0f, 30f, 40f, 20f, 8f, 2f };
        rm.rp_box_cost = 50;
        rm.ruby_box_0_cost = 100;
        rm.ruby_box_1_cost = 300;
        rm.ms_box_cost = new[] { 100, 400, 1000 };
        // Three cost texts, one per entry of ms_box_cost, are created under the RelicManager and
        // later moved into obj_get_ms.
        rm.txt_ms_box_cost = Many<Text>("RelicManager.txt_ms_box_cost", 3, rm.transform);
        rm.shake_time = 1f;
        rm.msg_open_box.AddComponent<Button>();
        rm.img_msg_box.gameObject.AddComponent<Shake>();
        rm.img_msg_box.gameObject.AddComponent<Animator>();
        rm.img_icon.gameObject.AddComponent<Shake>();
        // These calls first nest leaves inside their popups. obj_upgrade gets its cost text and is
        // then itself moved into obj_info, so the upgrade part sits inside the info popup.
        Into(rm.msg_open_box, rm.img_msg_box.gameObject, rm.txt_popup_info.gameObject);
        Into(rm.msg_get_ms, rm.txt_get_ms.gameObject);
        Into(rm.obj_upgrade, rm.txt_Upgrade_cost.gameObject);
        Into(rm.obj_info, rm.img_icon.gameObject, rm.txt_name.gameObject, rm.txt_grade.gameObject, rm.txt_info.gameObject, rm.txt_reforge_cost.gameObject, rm.txt_sell_reward.gameObject, rm.obj_upgrade);
        Into(rm.obj_shop, rm.txt_rp_box_ea.gameObject, rm.txt_ruby_box_0_ea.gameObject, rm.txt_ruby_box_1_ea.gameObject);
        Into(rm.obj_open, rm.txt_slot_cost.gameObject);
        Into(rm.obj_get_ms, rm.txt_ms_box_cost.Select(t => t.gameObject).ToArray());
        // The last call moves whatever is still a direct child of RelicManager into the relic
        // window, popups with their nested leaves included. Into skips a child that is the window
        // itself.
        Into(win_relic, rm);

        // Artifact names each object after its type and derives two save keys from one name. For
        // example, "arti_atkmult" gives lockname arti_atkmult_open and savename arti_atkmult_lv.
        gm.arti_slavepower = Artifact<Arti_SlavePower>("arti_slavepower");
        gm.arti_swordsmanship = Artifact<Arti_Swordsmanship>("arti_swordsmanship");
        gm.arti_atkmult = Artifact<Arti_AtkMult>("arti_atkmult");
        gm.arti_understagepowerup = Artifact<Arti_UnderStagePowerUp>("arti_understagepowerup");

        // Stat puts each stat's leaves into a tab of the stat window. Tab 0 gets swordsmanship and
        // auto soul, tab 1 gets six stats, and tab 2 gets attack speed, mob skip and rp mult.
        gm.st_swordsmanship = Stat<Stat_Swordsmanship>("검술", "swordsmanship_lv", stat_tabs[0]);
        // Two GameManager fields point at the same auto-soul stat, and the attack-speed line below
        // does the same.
        gm.st_auto_soul = gm.st_autosoul = Stat<Stat_AutoSoul>("자동 소울", "stat_auto_soul_lv", stat_tabs[0]);
        gm.st_atk_mult = Stat<Stat_Atk>("공격력 강화", "stat_atk_lv", stat_tabs[1]);
        gm.st_atkmult = Stat<Stat_AtkMult>("전체 공격력 증폭", "stat_atkmult_lv", stat_tabs[1]);
        gm.st_crit_chance = Stat<Stat_CritChance>("치명타 확률", "stat_crit_chance_lv", stat_tabs[1]);
        gm.st_crit_mult = Stat<Stat_CritMult>("치명타 피해", "stat_crit_mult_lv", stat_tabs[1]);
        gm.st_drop_soul = Stat<Stat_DropSoul>("소울 드랍", "stat_drop_soul_lv", stat_tabs[1]);
        gm.st_tapsoul = Stat<Stat_TapSoul>("터치 소울", "stat_tapsoul_lv", stat_tabs[1]);
        gm.st_atk_speed = gm.st_autoatk = Stat<Stat_AtkSpeed>("바람의 용혼", "stat_atk_speed_lv", stat_tabs[2]);
        gm.st_mob_skip = Stat<Stat_MobSkip>("몬스터 건너뛰기", "stat_mob_skip_lv", stat_tabs[2]);
        gm.st_rp_mult = Stat<Stat_RpMult>("RP 증폭", "stat_rp_mult_lv", stat_tabs[2]);
        // The two buy-max objects get an ObjectTimer that turns them off after 0.5 s.
        Timer(0.5f, gm.st_swordsmanship.obj_buy_max, gm.st_autosoul.obj_buy_max);

        // Potion sets the count key to the name plus _ea, e.g. potion_time100_ea. Each potion
        // lasts 300, costs 50 and starts with its time gauge hidden. The on-state and time keys
        // are set right after.
        gm.buff_tm100 = Potion<Buff_Time100>("potion_time100", win_shop);
        gm.buff_tm100.on_state_savename = "potion_time100_on";
        gm.buff_tm100.time_savename = "potion_time100_time";
        // Potion has already moved this buff's leaves into the shop window. This line takes
        // eff_wind back under the buff object, so it no longer sits inside the shop.
        gm.buff_tm100.eff_wind.transform.SetParent(gm.buff_tm100.transform);
        gm.buff_pwup = Potion<Buff_PowerUp>("potion_powerup", win_shop);
        gm.buff_pwup.on_state_savename = "potion_powerup_on";
        gm.buff_pwup.time_savename = "potion_powerup_time";

        var qm = gm.qm = Add<QuestManager>("QuestManager");
        // Each quest table has four entries. Each save field holds a PlayerPrefs key name for that
        // quest's progress.
        qm.data_tap_count = new[] { 100, 200, 400, 800 };
        qm.data_monster_hunt = new[] { 10, 20, 40, 80 };
        qm.data_boss_hunt = new[] { 1, 2, 4, 8 };
        qm.data_play_time = new[] { 60, 180, 300, 600 };
        qm.data_get_mail = new[] { 1, 2, 3, 5 };
        qm.data_rebirth = new[] { 1, 1, 1, 2 };
        qm.tap_count_save = "quest_tap_count";
        qm.mob_hunt_save = "quest_mob_hunt";
        qm.boss_hunt_save = "quest_boss_hunt";
        qm.play_time_save = "quest_play_time";
        qm.get_mail_save = "quest_get_mail";
        qm.rebirth_save = "quest_rebirth";
        Into(qm.obj_reward_window, qm.txt_reward.gameObject, qm.img_reward_type.gameObject);

        var mail = gm.mail_mgr = Add<MailManager>("MailManager");
        mail.obj_mail.AddComponent<Image>();
        // Letter stores a code, a shown name and the remaining arguments as the script lines; here
        // each character has two lines.
        mail.data_character = new[]
        {
            Letter("king", "국왕", "용사여, 그대의 활약은 왕국의 자랑이오.", "작은 성의지만 받아 주시오."),
            Letter("smith", "대장장이 한스", "검이 울고 있군! 잘 닦아서 쓰게나.", "몬스터 소울은 좋은 연료라네."),
            Letter("girl", "꽃집 소녀 리나", "오늘도 마을을 지켜줘서 고마워요!", "이 꽃처럼 힘내세요!"),
            Letter("guild", "길드 마스터", "새 의뢰가 산더미일세.", "보스를 놓치지 말게나."),
        };
        // Into moves the mail leaves into obj_window. The next line then takes obj_mail back under
        // the MailManager, so it stays outside that window.
        Into(mail.obj_window, mail);
        mail.obj_mail.transform.SetParent(mail.transform);

        var king = gm.king_reward = Add<KingReward>("KingReward");
        king.reward_record_savename = "king_reward_";
        // Fifty records start at 0. reward_record_savename is only a prefix, ending in an
        // underscore.
        king.reward_record = new int[50];
        Into(king.obj_window, king.txt_reward.gameObject);

        var fly = gm.rubyfly = Add<RubyFly>("RubyFly");
        fly.obj_rubyfly.AddComponent<Animator>();
        // Art loads the sprite from Resources at "Icon/ruby"; Resources.Load returns null when no
        // such asset exists.
        fly.obj_rubyfly.AddComponent<Image>().sprite = Art("Icon/ruby");
        fly.eff_ruby.gameObject.SetActive(false);

        var dm = gm.dm = Add<DialogManager>("DialogManager");
        // The Texting helper is added to the DialogManager's own object and writes into the same
        // text as dm.txt_line, with 0.03 as its delay.
        dm.texting = dm.gameObject.AddComponent<Texting>();
        dm.texting.txt_line = dm.txt_line;
        dm.texting.delay = 0.03f;
        Into(dm.obj_dialog, dm);

        var mm = gm.mm = Add<MainManager>("MainManager");
        // The main menu Menu sits on the MainManager object but is stored on the DialogManager. It
        // lists all seven windows. Unlike the stat menu, its reset is not set here.
        dm.menu = mm.gameObject.AddComponent<Menu>();
        dm.menu.windows = new[] { win_stat, win_sword, win_relic, win_rebirth, win_shop, win_info, win_option };
        mm.win_stat = win_stat;
        mm.win_sword = win_sword;
        mm.win_relic = win_relic;
        mm.win_rebirth = win_rebirth;
        mm.obj_icons.SetActive(true);
        Into(mm.obj_meesage, mm.txt_msg_info.gameObject);
        Into(mm.obj_chat_bubble, mm.txt_chat_bubble.gameObject);
        Into(mm.obj_icons, mm.btn_rebirth);

        var option = Add<OptionManager>("OptionManager");
        Into(win_option, option);

        var skill = Add<SkillManager>("SkillManager");
        skill.img_gauge.gameObject.SetActive(false);

        var atk = gm.am = Add<Attack>("Attack");
        // touch_limit is set to 2 for the attack area that Game.Press drives.
        atk.touch_limit = 2;
        Into(atk.btn_push_atk, atk.txt_push_atk.gameObject);

        Add<Cheat>("Cheat");
        gm.cash_mgr = Add<CashManager>("CashManager");
        gm.cash_mgr.newbie_pack_savename = "newbie_pack";
        gm.cash_mgr.vet_pack_savename = "vet_pack";
        Into(win_shop, gm.cash_mgr);
        // rubies[i] pairs with won[i], e.g. 1200 rubies for 5000. Both arrays need the same
        // length; the loop runs on rubies.Length, 8.
        int[] rubies = { 220, 500, 1200, 2500, 5200, 11000, 23000, 50000 };
        int[] won = { 1100, 2500, 5000, 9900, 19000, 39000, 79000, 160000 };
        for (int i = 0; i < rubies.Length; i++) Shop(rubies[i], won[i], win_shop);
        Add<CompleteProject.Purchaser>("Purchaser");
        Add<GpgsManager>("GpgsManager");
        gm.cloud = Add<CloudButton>("CloudButton");
        gm.data_mgr = Add<DataManager>("DataManager");
        gm.dev_mgr = Add<DevManager>("DevManager");
        // The info window gets the leaves of both the InfoManager and the DevManager.
        Into(win_info, info, gm.dev_mgr);

        var rebirth = gm.rebirth_mgr = Add<RebirthManager>("RebirthManager");
        rebirth.obj_window = win_rebirth;
        rebirth.img_cover.gameObject.SetActive(false);
        // The rebirth cover starts hidden and fully transparent white, unlike the spawn cover,
        // which is black.
        rebirth.img_cover.color = new Color(1, 1, 1, 0);
        Into(win_rebirth, rebirth.txt_reward.gameObject);
        Add<AutoSoulManager>("AutoSoulManager");

        // all_audio holds the nine pooled sounds (3 slash, 3 crit, 3 dead) plus as_cash and
        // as_sound_eff, eleven sources in all.
        option.all_audio = gm.as_slash.Concat(gm.as_crit).Concat(gm.as_dead).Append(gm.as_cash).Append(gm.as_sound_eff).ToArray();
        gm.img_cover.SetActive(false);
        // Popups and effects switch themselves off after their timer: 1.5 s for messages and the
        // king window, 1 s for bubbles and effects, 0.3 s for the two dash slashes.
        Timer(1.5f, mm.obj_meesage, rm.msg_get_ms, king.obj_window);
        Timer(1f, mm.obj_chat_bubble, rm.eff_round, fly.eff_round, fly.eff_ruby.gameObject, skill.eff_sonic_slash, player.eff_soul_atk);
        Timer(0.3f, player.eff_dash_slash);
    }

    /// <summary>
    /// Always three achievements per kind, indexed 0 to 2.
    /// </summary>
    static Achievement[] Achievements(string kind)
    {
        return Enumerable.Range(0, 3).Select(i => new Achievement { savename = kind + "_" + i }).ToArray();
    }

    static BossInfo Mob(mob_list kind, string name, Color dead)
    {
        return new BossInfo { mob_kind = kind, mob_code = kind.ToString(), mob_name = name, dead_color = dead };
    }

    /// <summary>
    /// A world is just the list of kinds passed in, in order; the last world lists sharkman twice.
    /// </summary>
    static world_mob_list World(params mob_list[] kinds) { return new world_mob_list { mob = kinds }; }

    /// <summary>
    /// Block makes a root SpriteRenderer object at (x, y, 0) and returns its GameObject for the
    /// background arrays.
    /// </summary>
    static GameObject Block(string name, float x, float y)
    {
        SpriteRenderer sr = Leaf<SpriteRenderer>(name);
        sr.transform.position = new Vector3(x, y, 0);
        return sr.gameObject;
    }

    static T Artifact<T>(string save) where T : ArtifactManager
    {
        T a = Add<T>(typeof(T).Name);
        a.lockname = save + "_open";
        a.savename = save + "_lv";
        return a;
    }

    /// <summary>
    /// The stat is named after its type. item_name is the shown name and savename its level key.
    /// Its leaves are then moved into the given tab.
    /// </summary>
    static T Stat<T>(string item_name, string savename, GameObject tab) where T : StatManager
    {
        T s = Add<T>(typeof(T).Name);
        s.item_name = item_name;
        s.savename = savename;
        Into(tab, s);
        return s;
    }

    /// <summary>
    /// Into runs last here, so fields set on the buff after Potion returns keep their leaves inside
    /// the shop window. eff_wind is the exception, since it is moved back out afterwards.
    /// </summary>
    static T Potion<T>(string save, GameObject window) where T : Buff
    {
        T b = Add<T>(typeof(T).Name);
        b.save_name = save + "_ea";
        b.time_origin = 300;
        b.cost = 50;
        b.img_time_gauge.gameObject.SetActive(false);
        Into(window, b);
        return b;
    }

    static Mail_Character Letter(string code, string name, params string[] lines)
    {
        return new Mail_Character { character_code = code, character_name = name, character_script = lines };
    }

    static void Shop(int rubies, int won, GameObject window)
    {
        // Each pack is a Cash object inside the shop window, named by its ruby count, e.g.
        // Cash_ruby_220, with img_code ruby_220.
        Cash c = Add<Cash>("Cash_ruby_" + rubies, window.transform);
        c.img_code = "ruby_" + rubies;
        // N0 adds group separators and no decimals, e.g. 11000 shows as 11,000 in cultures that
        // group with commas.
        c.head = string.Format("루비 {0:N0}개", rubies);
        c.amount = rubies;
        c.cost = won;
    }
}
