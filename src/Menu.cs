/*
 * When the object is enabled with reset on, it hides every window in windows and then shows
 * windows[reset_num], which must be a valid index.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu : MonoBehaviour
{
	public bool reset;
	public int reset_num;
	public GameObject[] windows;

	public void Close_All_Windows()
	{
		for (int i = 0; i < windows.Length; i++)
		{
			windows[i].SetActive(false);
		}
	}

	private void OnEnable()
	{
		if (reset == true)
		{
			Close_All_Windows();
			windows[reset_num].SetActive(true);
		}
	}

	public void Format_Menu()
	{
		
	}
}
