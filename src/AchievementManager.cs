/*
 * Holds five achievement lists; each Achievement carries only the save key it is stored under.
 */
using UnityEngine;

public class AchievementManager : MonoBehaviour
{
    public Achievement[] ach_touch;
    public Achievement[] ach_kill;
    public Achievement[] ach_quest;
    public Achievement[] ach_rebirth;
    public Achievement[] ach_skill;
}

[System.Serializable]
public class Achievement
{
    public string savename;
}
