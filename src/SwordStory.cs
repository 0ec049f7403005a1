/*
 * Serializable dialog data: a Dialog_Event is an ordered array of lines, each with its speaking
 * Actor and an is_player flag.
 */
using UnityEngine;

[System.Serializable]
public class Dialog_Character
{
	public enum Actor { player, sword, girl, king, guild, system }
	public Actor actor;
	public string line;
	public bool is_player;
}

[System.Serializable]
public class Dialog_Event
{
	public Dialog_Character[] dialog;
}
