/*
 * Steps through the opening comic one cut per Next_Page call, then stores a player name and loads
 * the main scene. Start shows the first cut. current_page and current_cut are the shared cursor,
 * and Refresh_Page always advances current_cut before drawing, so a cut index of n means cuts 1 to
 * n of that page are on screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpeningManager : MonoBehaviour
{
    public GameObject obj_ask_name;
    public Image[] img_cartoon;
    TouchScreenKeyboard kb;

    public Cartoon[] opening;
    public int current_page;
    public int current_cut;

    // Start is called before the first frame update
    void Start()
    {
        Refresh_Page();
    }

    /// <summary>
    /// Example: a page with three cuts shows cut 1 at Start and cuts 2 and 3 on the next two calls.
    /// The third call hides all images, moves to the next page and resets current_cut to 0, so
    /// Refresh_Page brings it back to 1.
    /// </summary>
    public void Next_Page()
    {
        // Reached once current_page is past the last page, which ends the opening.
        if(current_page > opening.Length-1)
        {
            img_cartoon[0].gameObject.SetActive(false);
            img_cartoon[1].gameObject.SetActive(false);
            Select_Name();
            Debug.Log("End Cartoon");
        }
        else
        {
            if (current_cut >= opening[current_page].cut.Length)
            {
                for (int i = 0; i < img_cartoon.Length; i++)
                {
                    img_cartoon[i].gameObject.SetActive(false);
                }
                current_page++;
                current_cut = 0;
                Debug.Log("Next Page");
            }
            else
            {
                Debug.Log("Next Cut");
            }
            Refresh_Page();
            
        }
        
    }

    private void Refresh_Page()
    {
        current_cut++;
        // Page 6 draws every cut into the first image instead of its own slot, and turning it off
        // and on again restarts the object for each cut.
        if(current_page == 6)
        {
            img_cartoon[0].gameObject.SetActive(false);
            img_cartoon[0].gameObject.SetActive(true);
            img_cartoon[0].sprite = opening[current_page].cut[current_cut - 1];
        }
        else if(current_page == 7)
        {
            img_cartoon[0].gameObject.SetActive(false);
            img_cartoon[1].gameObject.SetActive(false);
            Select_Name();
            Debug.Log("End Cartoon");
        }
        else
        {
            // Other pages put cut n in image slot n-1, so img_cartoon needs at least as many
            // entries as the longest page has cuts.
            img_cartoon[current_cut - 1].gameObject.SetActive(true);
            img_cartoon[current_cut - 1].sprite = opening[current_page].cut[current_cut - 1];
        }
        
    }

    void Select_Name()
    {
        PlayerPrefs.SetString("player_name","나");
        LoadingSceneManager.LoadScene("main");
    }

    // Update is called once per frame
    void Update()
    {
        if(kb!=null)
        {
            if(kb.done==true)
            {
                PlayerPrefs.SetString("player_name", kb.text);
                LoadingSceneManager.LoadScene("main");
            }
        }
        
    }
}


/// <summary>
/// Serializable so each page's sprite list can be filled in the Inspector.
/// </summary>
[System.Serializable]
public class Cartoon
{
    public Sprite[] cut;
}
