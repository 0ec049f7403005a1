/*
 * A potion whose on state sets gm.powerup_amount to 2, back to 1 when off, and recounts attack
 * power and tap soul. Awake loads the saved count and, when the saved state is 1, resumes with the
 * saved time left. Use spends one potion and starts a coroutine that ticks every 0.2 of
 * gm.time_mult and saves the time left each tick. Buy trades rubies for a potion.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Buff_PowerUp : Buff {
    public string on_state_savename;
    public int on_state;

    public string time_savename;

    [SerializeField]
    private int _ea_powerup;
    public override int ea {
        get
        {
            return this._ea_powerup;
        }
        set
        {
            // Each write clamps to 0..999, saves and updates the text. For example, 1200 stores
            // 999 and shows x999, and -1 stores 0.
            this._ea_powerup = Mathf.Clamp(value, 0, 999);
            PlayerPrefs.SetInt(save_name, ea);
            txt_ea.text = string.Format("x{0}", ea);
        }
    }

    private bool _is_on_powerup;
    public override bool is_on
    {
        get
        {
            return this._is_on_powerup;
        }
        set
        {
            _is_on_powerup = value;
            // Every assignment saves the state and recounts both totals, even when the value is
            // unchanged.
            if (is_on == false)
            {
                PlayerPrefs.SetInt(on_state_savename, 0);
                gm.powerup_amount = 1;
                gm.Count_Attack_Power();
                gm.Count_Tap_Soul();
                gm.eff_fire.SetActive(false);
            }
            else if (is_on == true)
            {
                PlayerPrefs.SetInt(on_state_savename, 1);
                gm.powerup_amount = 2;
                gm.Count_Attack_Power();
                gm.Count_Tap_Soul();
                gm.eff_fire.SetActive(true);
            }
        }
    }

    private GameManager gm;

    void Awake()
    {
        gm = GameManager.instance;
        Load();
    }

    void Load()
    {
        if (PlayerPrefs.HasKey(save_name))
        {
            ea = PlayerPrefs.GetInt(save_name);
        }

        if (PlayerPrefs.HasKey(on_state_savename))
        {
            on_state = PlayerPrefs.GetInt(on_state_savename);
            // Only a saved state of 1 resumes the potion. Its time comes from time_savename, not
            // time_origin.
            if (on_state == 1)
            {
                time_left = PlayerPrefs.GetFloat(time_savename);
                is_on = true;
                img_time_gauge.gameObject.SetActive(true);
                StartCoroutine(Cor_Timer());
            }
        }

        txt_name.text = "공격력 증폭 포션";
        txt_info.text = string.Format("{0}초 동안 공격력과 터치 소울이 100% 증가합니다", time_origin);

        txt_cost.text = string.Format("{0}", cost);
    }

    public override void Use()
    {
        // Use does nothing while the potion is on or when none are left.
        if (is_on == false && ea > 0)
        {
            ea--;
            time_left = time_origin;
            is_on = true;
            img_time_gauge.gameObject.SetActive(true);
            StartCoroutine(Cor_Timer());
        }
    }

    IEnumerator Cor_Timer()
    {
        // The wait is 0.2 × gm.time_mult, but time_left always drops by 0.2. With time_origin 300
        // that takes 1500 ticks, and at 150 left the gauge is 0.5.
        yield return new WaitForSeconds(0.2f * gm.time_mult);
        time_left -= 0.2f;
        PlayerPrefs.SetFloat(time_savename, time_left);
        img_time_gauge.fillAmount = (time_left) / (time_origin);
        if (time_left > 0)
        {
            // Each tick starts a new coroutine for the next one instead of looping.
            StartCoroutine(Cor_Timer());
        }
        else
        {
            is_on = false;
            img_time_gauge.gameObject.SetActive(false);
        }
    }

    public override void Buy()
    {
        // Buying needs at least cost rubies (50 as set by MainScene.Potion) and plays the cash
        // sound.
        if (gm.ruby >= cost)
        {
            gm.ruby -= cost;
            ea++;
            gm.as_cash.Play();
        }
    }
}
