/*
 * Serializable sword data: Sword_Ability holds integer ability values, Auto_Soul holds its cost
 * and output as strings, and Sword_Skin holds a skin name.
 */
using UnityEngine;
using Keiwando.BigInteger;

[System.Serializable]
public class Sword_Ability
{
	public int[] ability;

	public int atk_boost;
	public int atk_bonus;
	public int crit_mult;
	public int tap_soul;
	public int drop_soul;
	public int soul_atk_boost;
	public int dash_atk_boost;
}

[System.Serializable]
public class Auto_Soul
{
	public string auto_soul_cost;
	public string auto_soul_produce;
}

[System.Serializable]
public class Sword_Skin
{
	public string skin_name;
}
