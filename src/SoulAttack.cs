/*
 * Holds a charge percentage from 0 to 100 that drives a gauge image and a label, and flags
 * readiness once it reaches percent_origin; Do_Soul_Attack empties it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoulAttack : MonoBehaviour
{
    public bool is_ready;
    public Image img_gauge;
    public Text txt_percent;
    public float percent_origin;
    private float _percent_current;
    public float percent_current
    {
        get { return _percent_current; }
        set {
            // Values are clamped, so 37.5 gives a 0.375 fill and "37.5%". is_ready is only set
            // true here and only cleared in Do_Soul_Attack.
            _percent_current = Mathf.Clamp(value, 0, 100);
            img_gauge.fillAmount = percent_current * 0.01f;
            txt_percent.text = string.Format("{0:N1}%", percent_current);
            if (percent_current >= percent_origin)
            {
                is_ready = true;
            }
        }
    }
    public static SoulAttack instace;
    private GameManager gm;
    private void Awake()
    {
        instace = this;
        gm = GameManager.instance;
    }

    public void Do_Soul_Attack()
    {
        is_ready = false;
        percent_current = 0;
    }
}
