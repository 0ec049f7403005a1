/*
 * Tracks one monster's health and, for bosses, an escape countdown. Setting hp redraws the bar and
 * the number and plays the hit animation. When hp reaches zero, it spawns a pooled death effect,
 * pauses the player, and swaps the Player's current and waiting monsters. Run_Boss_Timer starts a
 * chain of 0.1-second ticks; if the boss outlasts it, the boss escapes, the kill count resets, and
 * tutorials run based on a failure count kept in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Keiwando.BigInteger;

public class Monster : MonoBehaviour
{
	private Player player;

	GameManager gm;

	public string mob_name;
	public Animator m_ani;
	public SpriteRenderer img;
	public Shake m_shake;

	public Image img_hp;
	public Text txt_hp;

	public Text txt_name;
	public GameObject obj_monster_info;

	public Text txt_killcount;

	public bool god;
	public int lv;
	public int stage;

	public float boss_time;
	public float boss_time_origin;

	public Color dead_color;

	public BigInteger drop_soul;

	monster_state _ms;
	public BigInteger hp_origin;
	BigInteger _hp;

	void Awake()
	{
		gm = GameManager.instance;
	}

	public monster_state ms
	{
		get
		{
			return _ms;
		}
		set
		{
			_ms = value;
		}
	}

	public BigInteger hp
	{
		get
		{
			return _hp;
		}
		set
		{
			_hp = value;
			// The percentage is worked out in BigInteger first, so only a small number becomes a
			// float: hp 2500 of 10000 gives 25 and a fill of 0.25. Division truncates, so 999 of
			// 1000 gives 0.99. hp_origin must not be zero.
			BigInteger temp4 = hp * 100 / hp_origin;
			string str_temp4 = temp4 + string.Empty;
			float temp2 = float.Parse(str_temp4);

			temp2 *= 0.01f;
			img_hp.fillAmount = temp2;

			gm.nc.Changer(null, hp, txt_hp);
			m_ani.SetTrigger("Attacked");
			
			// Zero or negative hp both count as dead.
			if (hp <= 0)
			{
				gm.sm.Mob_Dead();
				Eff_Dead death_eff = ObjectPoolManager.GetInstance().dead_pool.PopObject() as Eff_Dead;
				death_eff.GetComponent<ParticleSystem>().startColor = dead_color;
				death_eff.transform.position = new Vector3(transform.position.x + 1f, transform.position.y - 2f, transform.position.z);
				if (named == true)
				{
					// Named monsters keep the player idle for 1 second before moving on, others
					// for 0.05 seconds.
					StartCoroutine(Cor_Dead_Delay(1f));
				}
				else
				{
					StartCoroutine(Cor_Dead_Delay(0.05f));
				}

				// Acts on Player.instace.mob rather than on this object. The current monster is
				// moved 10 units beyond the waiting one and becomes the new waiting monster, and
				// the old waiting monster becomes current; void_mob only holds the value during
				// the swap.
				Player.instace.mob.is_boss = false;
				Player.instace.mob.named = false;

				Vector3 temp = Player.instace.wait_mob.transform.position;

				Player.instace.mob.transform.position = new Vector3(temp.x + 10f, temp.y, temp.z); // 사망 후 포지션 이동시킴
				Player.instace.void_mob = Player.instace.mob;
				Player.instace.mob = null;
				Player.instace.mob = Player.instace.wait_mob;
				Player.instace.wait_mob = Player.instace.void_mob;
				Player.instace.void_mob = null;
			}
		}
	}
	IEnumerator Cor_Dead_Delay(float delay_time)
	{
		// Idle is set at once, and move only after the delay.
		Player.instace.ps = player_state.idle;
		yield return new WaitForSeconds(delay_time);
		Player.instace.ps = player_state.move;
	}

	public bool is_boss;
	public bool named;

	public Text txt_boss_time;

	public void Run_Boss_Timer() // 0.1초단위로 감소
	{
		// Every boss gets 10 seconds, which is 100 ticks of 0.1.
		boss_time_origin = 10f;
		boss_time = boss_time_origin;
		txt_boss_time.gameObject.SetActive(true);
		StartCoroutine(Cor_Boss_Timer());
	}

	IEnumerator Cor_Boss_Timer() // 코루틴으로 0.1초마다 깜
	{
		// Each tick waits 0.1 × gm.time_mult seconds but always takes 0.1 off boss_time.
		yield return new WaitForSeconds(0.1f * gm.time_mult);
		// Outside the field battle, no new tick is scheduled, so the countdown stops until
		// Run_Boss_Timer is called again.
		if (gm.sm.gt == SpawnManager.game_type.field)
		{
			if (is_boss)
			{
				boss_time -= 0.1f;
				txt_boss_time.text = string.Format("{0:N1} 초", boss_time);
				
				// The coroutine starts its own next tick, so only one chain runs per
				// Run_Boss_Timer call.
				if (boss_time > 0f)
				{
					StartCoroutine(Cor_Boss_Timer());
				}
				else
				{
					gm.mm.Pop_Message("보스가 도망쳤습니다!");
					is_boss = false;
					named = false;
					gm.sm.spawn_loop = true; // 몬스터가 사라지고 다시 스폰루프가 돌아감
					gm.sm.kill_count = 0; // 보스가 도망갔으니 킬카운트는 0부터 시작
					txt_boss_time.gameObject.SetActive(false);
					gm.sm.mob = Player.instace.mob;
					gm.sm.Refresh();
					// Escape count trace: the first escape opens the stat window after a dialog,
					// the third opens the sword window, and from the fifth escape, once monster_lv
					// is at least 20, the rebirth dialog plays once and the rebirth button
					// appears.
					if (PlayerPrefs.HasKey("boss_failed") == false)
					{
						gm.mm.current_window = gm.mm.win_stat;
						gm.dm.Start_Event(gm.ep.dialog_swordsmanship, gm.mm.Open_Window);
						PlayerPrefs.SetInt("boss_failed", 1);
					}
					else
					{
						int temp = PlayerPrefs.GetInt("boss_failed");
						temp++;
						PlayerPrefs.SetInt("boss_failed", temp);

						if (temp == 3)
						{
							gm.mm.current_window = gm.mm.win_sword;
							gm.dm.Start_Event(gm.ep.dialog_egoswordlv, gm.mm.Open_Window);
						}
						if (temp >= 5 && gm.sm.monster_lv >= 20 && PlayerPrefs.HasKey("rebirth_tutorial") == false)
						{
							gm.dm.Start_Event(gm.ep.dialog_rebirth, gm.rebirth_mgr.Open);
							PlayerPrefs.SetInt("rebirth_tutorial", 1);
							gm.mm.btn_rebirth.SetActive(true);
						}
					}
				}
			}
			else
			{
				// The boss was already cleared, so the timer text is hidden and the chain ends.
				txt_boss_time.gameObject.SetActive(false);
			}
		}
	}
}

public enum monster_state
{
	idle, attacked, dead
}
