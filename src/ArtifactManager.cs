/*
 * Base for artifacts: Refresh loads the saved level only when its lock key exists, then has
 * GameManager recount attack power and tap soul.
 */
using UnityEngine;

public class ArtifactManager : MonoBehaviour
{
    protected GameManager gm;

    public string lockname;
    public string savename;
    public int lv;
    public int arti_amount;

    public void Refresh()
    {
        if (PlayerPrefs.HasKey(lockname))
        {
            lv = PlayerPrefs.GetInt(savename);
        }
        gm.Count_Attack_Power();
        gm.Count_Tap_Soul();
    }
}
