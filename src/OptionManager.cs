/*
 * Mutes or unmutes every listed AudioSource and keeps the choice in PlayerPrefs under
 * "sound_state", where 1 is on and 0 is off. Awake applies the saved value, and Sound_Control
 * flips it.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionManager : MonoBehaviour
{
    public Text txt_sound;
    public AudioSource[] all_audio;

    private int sound_state;      //0: off //1: on
    void Awake()
    {
        Sound_Load();
    }

    private void Sound_Load()
    {
        if(PlayerPrefs.HasKey("sound_state"))
        {
            sound_state = PlayerPrefs.GetInt("sound_state");
        }
        else
        {
            // A first run defaults to on and saves that at once.
            sound_state = 1;
            PlayerPrefs.SetInt("sound_state", sound_state);
        }
        // A stored value other than 0 or 1 matches no case, which leaves the audio and the label
        // untouched.
        switch (sound_state)
        {
            case 0:
                Sound_Off();
                break;
            case 1:
                Sound_On();
                break;
        }
    }
    public void Sound_Control()
    {
        switch (sound_state)
        {
            case 0:
                Sound_On();
                break;
            case 1:
                Sound_Off();
                break;
        }
        // Sound_On and Sound_Off have already updated sound_state, so this saves the new state.
        PlayerPrefs.SetInt("sound_state", sound_state);
    }
    private void Sound_On()
    {
        for (int i = 0; i < all_audio.Length; i++)
        {
            all_audio[i].mute = false;
        }
        sound_state = 1;
        txt_sound.text = "소리 켜짐";
    }
    private void Sound_Off()
    {
        for (int i = 0; i < all_audio.Length; i++)
        {
            all_audio[i].mute = true;
        }
        sound_state = 0;
        txt_sound.text = "소리 꺼짐";
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
