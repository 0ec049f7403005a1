using UnityEngine;

public class Arti_SlavePower : ArtifactManager
{
    private void Awake()
    {
        gm = GameManager.instance;
        // 레벨당 공격력과 터치 소울 +100
        arti_amount = 100;
        Refresh();
    }
}
