/*
 * Fills a shop entry's Menu_Default UI in Awake: the icon loaded from Resources under Icon/, the
 * heading, and the ruby amount and price with thousand separators, so 1200 shows as 1,200.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class Cash : MonoBehaviour
{
    public Menu_Default menu;

    public string img_code;   

    public string head;
    public string info;

    public int cost;
    public int amount;

    void Awake()
    {
        menu.img_icon.sprite = Resources.Load<Sprite>("Icon/" + img_code);
        menu.txt_head.text = head;
        menu.txt_info.text = string.Format("루비 {0:N0} 개를 구매합니다", amount);
        menu.txt_cost.text = string.Format("￦ {0:N0}", cost);
    }
}
