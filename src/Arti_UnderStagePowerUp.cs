/*
 * Sets the artifact amount to 10 in Awake, then refreshes its saved level and totals.
 */
using UnityEngine;

public class Arti_UnderStagePowerUp : ArtifactManager
{
    private void Awake()
    {
        gm = GameManager.instance;
        // 레벨당 200 스테이지 이하에서 공격력 +10%
        arti_amount = 10;
        Refresh();
    }
}
