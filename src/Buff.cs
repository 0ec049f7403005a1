/*
 * Abstract potion base holding the save key, shop texts, time gauge, duration and cost; subclasses
 * define count, on state, Use and Buy.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class Buff : MonoBehaviour
{
    public string save_name;

    public Text txt_ea;
    public Text txt_name;
    public Text txt_info;
    public Text txt_cost;
    public Image img_time_gauge;

    public float time_origin;
    public float time_left;
    public int cost;

    public abstract int ea { get; set; }
    public abstract bool is_on { get; set; }

    public abstract void Use();

    public abstract void Buy();
}
