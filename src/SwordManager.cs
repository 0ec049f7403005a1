/*
 * Holds the ego sword level, which Awake reads from PlayerPrefs under ego_sword_lv_savename. The
 * first time, Awake stores 0 there so the key exists.
 */
using UnityEngine;

public class SwordManager : MonoBehaviour
{
    public int ego_sword_lv;
    public string ego_sword_lv_savename;

    private void Awake()
    {
        if (PlayerPrefs.HasKey(ego_sword_lv_savename))
        {
            ego_sword_lv = PlayerPrefs.GetInt(ego_sword_lv_savename);
        }
        else
        {
            PlayerPrefs.SetInt(ego_sword_lv_savename, 0);
            ego_sword_lv = PlayerPrefs.GetInt(ego_sword_lv_savename);
        }
    }
}
