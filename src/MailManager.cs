/*
 * Drops a mail icon after a random countdown, and lets the player open it for a random character
 * line and a reward. Do_Mail_Timer starts a chain of one-tick coroutines; when the countdown runs
 * out, the chain sets king and turns on the matching menu. Open_Mail fills in the portrait and the
 * reward. Get_Reward pays out, and Close restarts the countdown. king and rt are shared state, so
 * the order must be timer, then Open_Mail, then Get_Reward.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Keiwando.BigInteger;
using UnityEngine.Advertisements;

public class MailManager : MonoBehaviour
{
	/// <summary>
	/// Set only when the mail appears, and read by Count_Character, Count_Reward and Get_Reward, so
	/// it must not change between showing and collecting a mail.
	/// </summary>
	public bool king;

	public GameObject obj_mail;
	public GameObject obj_window; // on_off
	public GameObject obj_king_menu; // 킹 보상
	public GameObject obj_normal_menu; // 일반 보상

	public Image img_face; // 캐릭터 초상화
	public Image img_reward_type; // 재화 뭐받는 지?
	public Text txt_name; // 이름
	public Text txt_info; // 대사
	public Text txt_reward; // 보상

	public Mail_Character[] data_character; // char, nameTag, name, script(3) 설정

	GameManager gm;

	int reward_ruby;
	BigInteger reward_soul;

	enum reward_type { none, ruby, soul }
	reward_type rt;

	float ruby_chance;

	/// <summary>
	/// Counts down by one per tick, and each tick lasts 1 × gm.time_mult seconds; with time_mult
	/// 0.5, a value of 10 runs out after about 5 seconds.
	/// </summary>
	public float ran_mail_time; // 메일 발생시간
	public float min_time = 7f; // 최소 확률시간 초단위
	public float max_time = 15f; // 최대 확률시간 초단위

	float king_chacne;

	// Start is called before the first frame update
	void Awake()
	{
		gm = GameManager.instance;
		Do_Mail_Timer();
	}

	public void Open_Mail()
	{
		// 사운드:편지 종이
		gm.Play_SoundEff("Paper");
		obj_mail.SetActive(false);
		obj_window.SetActive(true);

		Count_Character();
		Count_Reward();
		// 당일 퀘스트
		gm.qm.mail_count++;
		// 통계 메일 체크 int+1
		gm.info.total_mail++;
		PlayerPrefs.SetInt("total_mail", gm.info.total_mail);
		gm.info.info_total_mail.text = string.Format("{0}", gm.info.total_mail);
	}

	void Count_Character()
	{
		if (king == true)
		{
			// 아이스 본드 초상화 출력
			img_face.sprite = Resources.Load<Sprite>("Mail/mail_face_" + 0);
			// 이름표에 이름 출력
			txt_name.text = data_character[0].character_name;
			// 대사표에 대사 하나 출력
			int ran = Random.Range(0, data_character[0].character_script.Length);
			txt_info.text = data_character[0].character_script[ran];
		}
		else
		{
			// 캐릭터 총 개수 중 하나 초상화 출력
			int ran_char = Random.Range(1, data_character.Length);
			img_face.sprite = Resources.Load<Sprite>("Mail/mail_face_" + ran_char);
			// 이름표에 이름 출력
			txt_name.text = data_character[ran_char].character_name;
			// 대사표에 대사 하나 출력
			int ran_script = Random.Range(0, data_character[ran_char].character_script.Length);
			txt_info.text = data_character[ran_char].character_script[ran_script];
		}
	}

	void Count_Reward()
	{
		if (king == true)
		{
			// 루비 10개
			rt = reward_type.ruby;
			reward_ruby = 10;
			img_reward_type.sprite = Resources.Load<Sprite>("Icon/ruby");
			txt_reward.text = string.Format("{0}", reward_ruby);
		}
		else
		{
			float ran_num = Random.Range(0f, 100f);

			// ruby_chance is a percentage compared with a roll from 0 to 100; for example, a value
			// of 30 gives rubies on roughly 30% of normal mails.
			if (ruby_chance >= ran_num)
			{
				// 루비 5개
				rt = reward_type.ruby;
				reward_ruby = 5;
				img_reward_type.sprite = Resources.Load<Sprite>("Icon/ruby");
				txt_reward.text = string.Format("{0}", reward_ruby);
			}
			else
			{
				rt = reward_type.soul;
				reward_soul = new BigInteger("0");
				// 역 기술력 기준 50배의 영혼
				reward_soul = (gm.tap_soul) * 50;
				img_reward_type.sprite = Resources.Load<Sprite>("Icon/soul");
				gm.nc.Changer(null, reward_soul, txt_reward);
			}
		}
	}

	public void Get_Reward()
	{
		// The king branch pays nothing here; it only closes the mail.
		if (king == true)
		{
			Close();
		}
		else
		{
			switch (rt)
			{
				case reward_type.ruby: // 케이스 1 : 루비
					gm.as_cash.Play();
					gm.ruby += reward_ruby;
					break;
				case reward_type.soul: // 케이스 2 : 영혼
					gm.soul += reward_soul;
					gm.as_cash.Play();
					break;
			}
			// Clearing rt means a second call before the next Open_Mail adds nothing.
			rt = reward_type.none;
			Close();
		}
	}

	public void Close()
	{
		// Together with Awake, this is the only place that starts a new countdown, so a mail that
		// is dismissed without Close never produces another one.
		Do_Mail_Timer();
		obj_window.SetActive(false);
		obj_normal_menu.SetActive(false);
		obj_king_menu.SetActive(false);
	}

	void Do_Mail_Timer()
	{
		ran_mail_time = Random.Range(min_time, max_time);
		StartCoroutine(Cor_Mail_Timer());
	}

	IEnumerator Cor_Mail_Timer()
	{
		// Each run waits one tick and then either finishes the countdown or starts a fresh
		// coroutine, instead of looping.
		yield return new WaitForSeconds(1f * gm.time_mult);
		ran_mail_time--;
		if (ran_mail_time <= 0f)
		{
			if (Advertisement.IsReady("rewardedVideo") == true)
			{
				king_chacne = 90f;
			}
			else
			{
				// The roll tops out at 100, so a threshold of 101 rules out king mail when no
				// rewarded video is ready; with 90, about 10% of mails are king mails.
				king_chacne = 101f;
			}
			
			float ran_num = Random.Range(0f, 100f);
			if (ran_num >= king_chacne)
			{
				king = true;
				obj_mail.GetComponent<Image>().sprite = Resources.Load<Sprite>("Icon/box_rp");
				obj_king_menu.SetActive(true);
			}
			else
			{
				king = false;
				obj_mail.GetComponent<Image>().sprite = Resources.Load<Sprite>("Icon/mail");
				obj_normal_menu.SetActive(true);
			}
			obj_mail.SetActive(true);
		}
		else
		{
			StartCoroutine(Cor_Mail_Timer());
		}
	}
}
