/*
 * Serializable monster data row: kind, key, attack, speed, with hp, boss hp and soul drop kept as
 * strings.
 */
using UnityEngine;

[System.Serializable]
public class Data_Monster
{
    public enum monstername
    {
        zombie = 0,
        bomber = 1
    }

    public monstername mob_name;
    
    public int key;
    public int atk;
    public string hp;
    public string hp_boss;
    public float speed;
    public string drop_soul;
}
