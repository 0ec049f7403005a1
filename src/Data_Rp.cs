/*
 * Serializable row of rp drop and accumulation values and upgrade costs, all held as strings.
 */
using UnityEngine;

[System.Serializable]
public class Data_Rp
{
    public string rp_drop;
    public string rp_acc;

    public string rp_atk_cost;
    public string rp_crit_cost;
    public string rp_critmult_cost;
    public string rp_tapsoul_cost;
    public string rp_dropsoul_cost;
    public string rp_productsoul_cost;
    public string rp_atkmult_cost;
}
