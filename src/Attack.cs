/*
 * Turns presses on the attack area into attacks through gm.OneClick. In tap mode each press, up to
 * touch_limit at once, attacks one time. In hold mode the first press starts a coroutine that
 * keeps attacking until release. Push_Atk_OnOff switches between the modes by setting
 * gm.push_attack and touch_limit together, and Awake turns hold mode on when the saved
 * "push_attack" key exists.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class Attack : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{

    [SerializeField]
    private int _touch_count;
    public int touch_count
    {
        set
        {
            // Clamping keeps the count within 0 to touch_limit, so extra releases can never push
            // it below zero.
            _touch_count = Mathf.Clamp(value, 0, touch_limit);
        }
        get
        {
            return _touch_count;
        }
    }

    bool is_auto_atk_run;
    // The fingers that were counted, so that releasing a finger that was not counted changes nothing.
    HashSet<int> counted_pointers = new HashSet<int>();

    public bool is_click;
    public int touch_limit;

    public GameObject btn_push_atk;
    public Text txt_push_atk;
    public void Load()
    {
        if (PlayerPrefs.HasKey("push_attack"))
        {
            btn_push_atk.SetActive(true);
            if (!push_atk_on)
            {
                Push_Atk_OnOff();
            }
        }
    }
    GameManager gm;
    bool push_atk_on;

    void Awake()
    {
        gm = GameManager.instance;
        if (PlayerPrefs.HasKey("push_attack"))
        {
            btn_push_atk.SetActive(true);
            Push_Atk_OnOff();
        }
    }
    public void OnPointerDown(PointerEventData data)
    {

        is_click = true;
        if (gm.push_attack)
        {
            // Only the first finger starts the loop, and is_auto_atk_run blocks a second
            // coroutine.
            if (touch_count == 0 && !is_auto_atk_run)
            {
                touch_count++;
                counted_pointers.Add(data.pointerId);
                StartCoroutine(Cor_Auto_Attack());
                is_auto_atk_run = true;
            }
        }
        else if (touch_count < touch_limit)
        {
            touch_count++;
            counted_pointers.Add(data.pointerId);
            gm.OneClick();
        }
    }
    public void OnPointerUp(PointerEventData data)
    {
        if (!counted_pointers.Remove(data.pointerId))
        {
            return;
        }
        touch_count--;
        if (touch_count <= 0)
        {
            is_click = false;
            is_auto_atk_run = false;
        }
        StopAllCoroutines();
    }
    IEnumerator Cor_Auto_Attack()
    {
        gm.OneClick();
        // With time_mult 1 this attacks every 0.15 s, about 6.7 times a second. is_click is
        // checked after the wait, so a release ends the loop.
        yield return new WaitForSeconds(0.15f * gm.time_mult);
        if (is_click)
        {
            StartCoroutine(Cor_Auto_Attack());
        }
    }

    public void Push_Atk_OnOff()
    {
        if (push_atk_on)
        {
            push_atk_on = false;
            gm.push_attack = false;
            // Tap mode counts up to two fingers, and each one attacks once; hold mode allows only
            // one.
            touch_limit = 2;
            txt_push_atk.text = "켜기";
        }
        else
        {
            push_atk_on = true;
            gm.push_attack = true;
            touch_limit = 1;
            txt_push_atk.text = "끄기";
        }
    }
}
