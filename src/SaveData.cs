/*
 * Serializable pair of a save name and its data string.
 */
using UnityEngine;

[System.Serializable]
public class SaveData
{
	public string save_name;
	public string save_data;
}
