/*
 * Keeps the chosen sword skin index, which Awake reads from the current_sword_skin key. When that
 * key is absent, it is first created as 0.
 */
using UnityEngine;

public class SwordSkinManager : MonoBehaviour
{
    public int current_skin;

    private void Awake()
    {
        if (PlayerPrefs.HasKey("current_sword_skin"))
        {
            current_skin = PlayerPrefs.GetInt("current_sword_skin");
        }
        else
        {
            PlayerPrefs.SetInt("current_sword_skin", 0);
            current_skin = PlayerPrefs.GetInt("current_sword_skin");
        }
    }
}
