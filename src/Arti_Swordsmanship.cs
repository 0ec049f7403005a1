/*
 * Sets the artifact amount to 1 in Awake, then refreshes its level and totals.
 */
using UnityEngine;

public class Arti_Swordsmanship : ArtifactManager
{
    private void Awake()
    {
        gm = GameManager.instance;
        // 레벨마다 검술 레벨당 공격력/터치소울 +1
        arti_amount = 1;
        Refresh();
    }
}
