/*
 * A serializable pair of cost strings; Stat_Swordsmanship indexes an array of these by level.
 */
using UnityEngine;

[System.Serializable]
public class Soul
{
    public string sword_lvup_cost;
    public string tap_soul_cost;
}
