/*
 * Tracks total play time, persisting it to PlayerPrefs and showing it in GameManager's info panel,
 * and shows a touches-per-second counter; both are self-restarting coroutines started in Awake.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class DevManager : MonoBehaviour
{
    public float playtime;
    public Text txt_playtime;

    public int touch_count;
    public Text txt_touch;

    public Text txt_debug;

    private GameManager gm;

    void Awake()
    {
        gm = GameManager.instance;

        if (PlayerPrefs.HasKey("playtime"))
        {
            playtime = PlayerPrefs.GetFloat("playtime");
        }

        StartCoroutine(Cor_PlayTimer());
        StartCoroutine(Cor_TouchPerSec());
    }
    
    IEnumerator Cor_PlayTimer()
    {
        // Scaling the wait by time_mult keeps each tick at half a real second when timeScale is
        // raised with it.
        yield return new WaitForSeconds(0.5f * GameManager.instance.time_mult);
        playtime += 0.5f;
        PlayerPrefs.SetFloat("playtime", playtime);

        int hour = (int)playtime / 3600;
        // Minutes come out as playtime / 60 minus hour * 60; for 3725.5 seconds that gives hour 1,
        // minutes 62 - 60 = 2 and seconds 5.
        GameManager.instance.info.info_total_play_time.text = string.Format("{2:N0}시간 {0:N0}분 {1:N0}초", (hour * 60 - (int)playtime / 60) * -1, (int)playtime % 60, hour);

        StartCoroutine(Cor_PlayTimer());
    }

    IEnumerator Cor_TouchPerSec()
    {
        yield return new WaitForSeconds(1f * GameManager.instance.time_mult);
        txt_touch.text = string.Format("{0}/s", touch_count);
        touch_count = 0;
        StartCoroutine(Cor_TouchPerSec());
    }
}
