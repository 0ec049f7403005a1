/*
 * Sets the artifact amount to 20 in Awake, then refreshes its level and totals.
 */
using UnityEngine;

public class Arti_AtkMult : ArtifactManager
{
    private void Awake()
    {
        gm = GameManager.instance;
        // 레벨당 전체 공격력 +20%
        arti_amount = 20;
        Refresh();
    }
}
