/*
 * Serializable mail and quest data. MailManager uses entry 0 of its Mail_Character array as the
 * king character, and every character_script array it draws from must be non-empty.
 */
using UnityEngine;

[System.Serializable]
public class Mail_Character
{
	public string character_code;
	public string character_name;
	public string[] character_script;
}

[System.Serializable]
public class Quest_Reward
{
	public string[] reward_grade;
	public string quest_grade_0;
	public string quest_grade_1;
	public string quest_grade_2;
	public string quest_grade_3;
	public int king_reward;
}
