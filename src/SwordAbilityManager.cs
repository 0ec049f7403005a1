using UnityEngine;

public class SwordAbilityManager : MonoBehaviour
{
    public int atk_bonus; // 공격력 증가
    public int atk_boost; // 공격력 퍼센트 증가 (10% 단위)
    public int tap_soul; // 터치 소울 퍼센트 증가 (10% 단위)
    public int crit_mult; // 치명타 피해 퍼센트 증가 (10% 단위)
    public int drop_soul; // 소울 드롭 퍼센트 증가 (10% 단위)
    public int dash_atk; // 대쉬 공격력 퍼센트 증가 (10% 단위)
}
