/*
 * Grants a one-time ruby reward for each block of ten monster levels. Claims are tracked per block
 * in reward_record and stored under reward_record_savename plus the block index.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using Keiwando.BigInteger;

public class KingReward : MonoBehaviour {

    public string reward_record_savename;
    public int max_reward_world;

    public GameObject obj_window;
    public Text txt_reward;
    public int [] reward_record;
    public int [] data_reward;

    GameManager gm;
    private void Awake()
    {
        gm = GameManager.instance;
        // Overrides any inspector value; reward_record must have at least 50 entries for every
        // block Check_Reward can reach.
        max_reward_world = 50;
        for (int i = 0; i < reward_record.Length; i++)
        {
            if (PlayerPrefs.HasKey(reward_record_savename + i))
            {
                reward_record[i] = PlayerPrefs.GetInt(reward_record_savename + i);
            }
            else
            {
                // A missing key is created as 0, meaning unclaimed, while the array entry keeps
                // its inspector value.
                PlayerPrefs.SetInt(reward_record_savename + i, 0);
            }
        }
    }

    public void Check_Reward()
    {
        // The block index is monster_lv / 10, so level 137 checks block 13; each block below 50
        // pays only once.
        if(gm.sm.monster_lv/10 < max_reward_world && reward_record[gm.sm.monster_lv / 10] == 0)
        {
            int i = gm.sm.monster_lv / 10;
            // Switching the window off and then on restarts it even if it is already open.
            obj_window.SetActive(false);
            obj_window.SetActive(true);
            gm.Play_SoundEff("Cash");
            int reward = gm.ep.data_quest_reward[i].king_reward;
            txt_reward.text = string.Format("+{0}", reward);
            // The ruby setter saves and redraws the balance, and the block is then marked claimed
            // in memory and in PlayerPrefs.
            gm.ruby += reward;
            reward_record[i] = 1;
            PlayerPrefs.SetInt(reward_record_savename + i, reward_record[i]);
        }
    }
}
