/*
 * Serializable containers: SwordInfo holds a level's evolution cost as a string along with its
 * percent and size, and Menu_Default groups the UI parts of one menu entry.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class SwordInfo
{
	
	public string evol_cost;
	public float evol_percent;
	public float size;
}

[System.Serializable]
public class Menu_Default
{
	public GameObject obj_menu;
	public Image img_icon;
	public Text txt_head;
	public Text txt_info;
	public Image img_cost_type;
	public Text txt_cost;
}
