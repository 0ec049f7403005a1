/*
 * Controls the main screen: the collapsible icon panel, message and chat popups, and the stat,
 * sword, relic and rebirth windows. Start reads PlayerPrefs flags to play the opening dialog on
 * first launch, to show the rebirth button once its tutorial key exists, and to show the ad window
 * once per session. Other scripts set current_window and pass Open_Window as a dialog callback, so
 * the window opens when the dialog ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainManager : MonoBehaviour
{
	public Image img_btn_hide_icon; // 숨기기 버튼의 이미지 변경

	public GameObject obj_icons; // 창 모아둔 overcanvas
	public GameObject obj_meesage;
	public GameObject obj_chat_bubble;
	public Text txt_chat_bubble;
	public string player_name;

	TouchScreenKeyboard aad;
	public GameObject win_stat;
	public GameObject win_sword;
	public GameObject win_relic;
	public GameObject win_rebirth;
	public GameObject btn_rebirth;
	public GameObject win_current_ad;

	GameManager gm;
	public Text txt_msg_info;
	public GameObject current_window;

	void Awake()
	{
		gm = GameManager.instance;
	}
	// Use this for initialization
	void Start()
    {
		if (PlayerPrefs.HasKey("first_start") == false)
		{
			// Passes Empty_Action as the callback, because nothing should open after the opening
			// dialog.
			GameManager.instance.dm.Start_Event(GameManager.instance.ep.dialog_opening, Empty_Action);
			PlayerPrefs.SetInt("first_start", 1);
		}

		if (PlayerPrefs.HasKey("rebirth_tutorial") == true)
		{
			btn_rebirth.SetActive(true);
		}
		else
		{
			btn_rebirth.SetActive(false);
		}
		// 실시간 ad 호출처리
		if (PlayerPrefs.HasKey("connect") == false)
		{
			win_current_ad.SetActive(true);
			PlayerPrefs.SetInt("connect", 1);
		}
    }

	public void Open_Close_Icons()
	{
		// Toggles on whether the panel is active itself: an active panel is hidden and an inactive
		// one is shown, and the button sprite is swapped to match.
		bool icon_open = obj_icons.activeSelf;

		if (icon_open == false)
		{
			 obj_icons.SetActive(true);
			img_btn_hide_icon.sprite = Resources.Load<Sprite>("UI/Btn_3x1_Icon_Hide");
		}
		else if (icon_open == true)
		{
			obj_icons.SetActive(false);
			img_btn_hide_icon.sprite = Resources.Load<Sprite>("UI/Btn_3x1_Icon_Open");
		}
	}

	public void Empty_Action()
	{

	}

	public void Pop_Message(string info)
	{
		obj_meesage.SetActive(true);
		txt_msg_info.text = info;
	}

	public void Pop_Chat_Bubble(string info)
	{
		obj_chat_bubble.SetActive(true);
		txt_chat_bubble.text = info;
	}

	/// <summary>
	/// One-shot: current_window must be set before every call, because it is cleared right after it
	/// is opened.
	/// </summary>
	public void Open_Window()
	{
		current_window.SetActive(true);
		current_window = null;
	}

	public void Close_All_Window()
	{
		win_stat.SetActive(false);
		win_sword.SetActive(false);
		win_relic.SetActive(false);
		win_rebirth.SetActive(false);
	}

	void OnApplicationQuit()
	{
		PlayerPrefs.DeleteKey("connect");
	}
}
