/*
 * Maps each monster kind to its display name, animator code and death-effect color.
 * Chance_Mob_Data copies the first matching BossInfo onto gm.sm.mob and loads "Monster/animator_"
 * plus that code into the given Animator. The other classes are serializable containers set up in
 * the inspector.
 */
using UnityEngine;

[System.Serializable]
public class world_mob_list
{
	public mob_list[] mob;
}

public class MobData : MonoBehaviour
{
	public BossInfo[] mob_data; // 몬스터 인포

	GameManager gm;

	void Awake()
	{
		gm = GameManager.instance;
	}

	public void Chance_Mob_Data(mob_list current_mob, Animator m_ani) // 몬스터 데이터 베이스에서 현재 몬스터 종류에 맞는 이름과 코드 할당
	{
		// Stops at the first match, so duplicate kinds after it are ignored; if no kind matches,
		// the name, color and animator keep their previous values.
		for (int i = 0; i < mob_data.Length; i++)
		{
			if (current_mob == mob_data[i].mob_kind)
			{
				gm.sm.mob.mob_name = mob_data[i].mob_name;
				m_ani.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Monster/animator_" + mob_data[i].mob_code);
				gm.sm.mob.dead_color = mob_data[i].dead_color;
				break;
			}
		}
	}
}

[System.Serializable]
public class MobInfo
{
	public string[] mob_code;
	public string[] mob_name;

	public Color[] dead_color;
}

[System.Serializable]
public class BossInfo
{
	public mob_list mob_kind;
	public string mob_code;
	public string mob_name;
	public Color dead_color;
}

[System.Serializable]
public class MonsterInfo_t
{
	public BossInfo[] mob;
}

public enum mob_list
{
	slime, goblin, wolf, // 1 월드
	skeleton, ghost, orc, // 2 월드
	golem, harpy, lizardman, // 3 월드
	mummy, scorpion, sandworm, // 4 월드
	sharkman, kraken, dragon_red // 5 월드
}
