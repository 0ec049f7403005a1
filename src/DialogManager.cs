/*
 * Plays a scripted dialog, a list of Dialog_Character lines, in the dialog window: Start_Event
 * resets to the first line and shows it, Next_Line either finishes the line being typed or moves
 * on, and once the list runs out the window closes and the stored callback runs. Each line sets
 * the speaker's name and portrait and hands the text to Texting for typing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class DialogManager : MonoBehaviour {
    public Menu menu;

    private List<Dialog_Character> now_event;
    public Dialog_Event opening_event;
    public Dialog_Event raid_event;
    public Dialog_Event rebirth_tutorial;
    
    public Texting texting;

    public GameObject obj_dialog;

    public Image img_left;
    public Image img_right;

    public Text txt_name;
    public Text txt_line;

    /// <summary>
    /// Index of the current entry in now_event; reset to 0 only by Start_Event.
    /// </summary>
    private int line;

    private string current_name;
    private string current_code;
    private string current_line;

    public string player_name;

    private Action current_callback;

    public void Do_Event(List<Dialog_Character> current_event)
    {
        now_event = current_event;

        if (line < current_event.Count)
        {
            // Maps the actor to a display name and a code, the code naming the portrait sprite
            // under Dialog/portrait_; the player's name comes from the player_name key.
            switch (current_event[line].actor)
            {
                case Dialog_Character.Actor.player:
                    current_name = PlayerPrefs.GetString("player_name");
                    current_code = Dialog_Character.Actor.player.ToString();
                    break;

                case Dialog_Character.Actor.sword:
                    current_name = "에고소드";
                    current_code = Dialog_Character.Actor.sword.ToString();
                    break;

                case Dialog_Character.Actor.system:
                    current_name = "시스템";
                    current_code = Dialog_Character.Actor.system.ToString();
                    break;
            }

            txt_name.text = current_name;

            // Player lines show the portrait on the left, system lines show none, and other
            // speakers appear on the right.
            if (current_event[line].is_player)
            {
                img_left.gameObject.SetActive(true);
                img_right.gameObject.SetActive(false);
                img_left.sprite = Resources.Load<Sprite>("Dialog/portrait_" + current_code);
            }
            else if (current_event[line].actor == Dialog_Character.Actor.system)
            {
                img_left.gameObject.SetActive(false);
                img_right.gameObject.SetActive(false);
            }
            else
            {
                img_left.gameObject.SetActive(false);
                img_right.gameObject.SetActive(true);
                img_right.sprite = Resources.Load<Sprite>("Dialog/portrait_" + current_code);
            }

            current_line = current_event[line].line;

            texting.Do_Texting(current_event[line].line);
        }
        else
        {
            obj_dialog.SetActive(false);
            current_callback.Invoke();
            return;
        }
    }

    public void Next_Line()
    {
        // A tap while the line is still typing stops it and shows the whole line; a tap after the
        // text matches current_line advances.
        if(texting.currentText == current_line)
        {
            line++;
            Do_Event(now_event);
        }
        else
        {
            texting.Stop_Texting();
            txt_line.text = current_line;
            texting.currentText = current_line;
        }
    }

    public void Start_Event(List<Dialog_Character> select_event, Action callback)
    {
        menu.Close_All_Windows();

        line = 0;

        obj_dialog.SetActive(true);
        Do_Event(select_event);
        // The callback is stored after the first line is shown; Do_Event invokes it when a later
        // Next_Line passes the end of the list.
        current_callback = callback;
    }
}
