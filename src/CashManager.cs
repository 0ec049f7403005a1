/*
 * Holds shop state for paid packs: Awake refreshes the shop, and Ruby_220 adds 220 rubies to
 * GameManager.
 */
using UnityEngine;

public class CashManager : MonoBehaviour
{
    public GameObject obj_wind_dragon_soul_locker;

    public GameObject newbie_pack_locker;
    public GameObject vet_pack_locker;

    public string newbie_pack_savename;
    public string vet_pack_savename;

    GameManager gm;

    void Awake()
    {
        gm = GameManager.instance;
        Refresh_Shop();
    }

    public void Ruby_220()
    {
        GameManager.instance.ruby += 220;
    }

    public void Refresh_Shop()
    {
        // Any stored value counts as bought, since only key presence is checked; lockers are
        // turned on here but never turned off.
        if (PlayerPrefs.HasKey(newbie_pack_savename))
        {
            newbie_pack_locker.SetActive(true);
        }

        if (PlayerPrefs.HasKey(vet_pack_savename))
        {
            vet_pack_locker.SetActive(true);
        }
    }
}
