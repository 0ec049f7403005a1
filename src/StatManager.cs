/*
 * Base for upgrade items whose level lives in PlayerPrefs under savename. Load reads that level,
 * or stores default_lv first. Subclasses supply Refresh and LvUp and must set gm before Buy_Sound
 * runs.
 */
using UnityEngine;

public abstract class StatManager : MonoBehaviour
{
    protected GameManager gm;

    public Menu_Default menu;
    public string item_name;
    public string savename;
    public int lv;
    public int max_lv;

    public void Load(int default_lv)
    {
        if (PlayerPrefs.HasKey(savename))
        {
            lv = PlayerPrefs.GetInt(savename);
        }
        else
        {
            PlayerPrefs.SetInt(savename, default_lv);
            lv = PlayerPrefs.GetInt(savename);
        }
    }

    public abstract void Refresh();

    public abstract void LvUp();

    public void Buy_Sound()
    {
        gm.Play_SoundEff("Buy");
    }
}
