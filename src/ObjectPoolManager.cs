/*
 * Keeps one pool of reusable objects for each visual effect type, reachable through the static
 * GetInstance. Awake registers the singleton, and Start builds each pool with a size and a
 * factory. Each factory instantiates the prefab and hands the new object the pool it belongs to.
 * Callers such as Monster pop objects from these pools, so pools should be used only after Start
 * has run.
 */
using UnityEngine;

public class ObjectPoolManager : MonoBehaviour
{
	private static ObjectPoolManager singleton;

	public Eff_Slash slash_prefab;
	public Eff_Touch touch_prefab;
	public Eff_DmgPop dmgpop_prefab;
	public Eff_Dead dead_prefab;
	public Eff_SwordLine swordline_prefab;
	public Eff_SwordLine1 swordline1_prefab;
	public Eff_SwordLine2 swordline2_prefab;
	public Eff_SwordLine3 swordline3_prefab;

	public GameObject damage_pop_folder;

	/// <summary>
	/// The field initializers give empty pools until Start replaces them with sized pools that have
	/// factories.
	/// </summary>
	public ObjectPool<PoolableObject> slash_pool = new ObjectPool<PoolableObject>(); // 수명이 다 된 이펙트 오브젝트를 재활용시키기 위한 풀
	public ObjectPool<PoolableObject> touch_pool = new ObjectPool<PoolableObject>(); // 수명이 다 된 이펙트 오브젝트를 재활용시키기 위한 풀
	public ObjectPool<PoolableObject> dmgpop_pool = new ObjectPool<PoolableObject>(); // 수명이 다 된 이펙트 오브젝트를 재활용시키기 위한 풀
	public ObjectPool<PoolableObject> dead_pool = new ObjectPool<PoolableObject>(); // 수명이 다 된 이펙트 오브젝트를 재활용시키기 위한 풀
	public ObjectPool<PoolableObject> swordline_pool = new ObjectPool<PoolableObject>(); // 수명이 다 된 이펙트 오브젝트를 재활용시키기 위한 풀
	public ObjectPool<PoolableObject> swordline1_pool = new ObjectPool<PoolableObject>(); // 수명이 다 된 이펙트 오브젝트를 재활용시키기 위한 풀
	public ObjectPool<PoolableObject> swordline2_pool = new ObjectPool<PoolableObject>(); // 수명이 다 된 이펙트 오브젝트를 재활용시키기 위한 풀
	public ObjectPool<PoolableObject> swordline3_pool = new ObjectPool<PoolableObject>(); // 수명이 다 된 이펙트 오브젝트를 재활용시키기 위한 풀

	public static ObjectPoolManager GetInstance()
	{
		return singleton;
	}

	void Awake()
	{
		// A second manager destroys its own GameObject instead of registering itself.
		if (singleton != null && singleton != this)
		{
			Destroy(gameObject);
		}
		else
		{
			singleton = this;
		}
	}

	void Start()
	{
		// The delegate reads slash_pool when it runs, not when it is written, so Create gets the
		// new pool only if the factory runs after this assignment; Allocate is called after it for
		// the same reason.
		slash_pool = new ObjectPool<PoolableObject>(10, delegate
		{
			Eff_Slash slash_obj = Instantiate(slash_prefab);
			slash_obj.Create(slash_pool);
			return slash_obj;
		});
		slash_pool.Allocate();

		touch_pool = new ObjectPool<PoolableObject>(10, delegate
		{
			Eff_Touch touch_obj = Instantiate(touch_prefab);
			touch_obj.Create(touch_pool);
			return touch_obj;
		});
		touch_pool.Allocate();

		dmgpop_pool = new ObjectPool<PoolableObject>(15, delegate
		{
			// Damage popups are created as children of damage_pop_folder, unlike the other
			// effects.
			Eff_DmgPop dmgpop_obj = Instantiate(dmgpop_prefab, damage_pop_folder.transform);
			dmgpop_obj.Create(dmgpop_pool);
			return dmgpop_obj;
		});
		dmgpop_pool.Allocate();

		dead_pool = new ObjectPool<PoolableObject>(5, delegate
		{
			Eff_Dead dead_obj = Instantiate(dead_prefab);
			dead_obj.Create(dead_pool);
			return dead_obj;
		});
		dead_pool.Allocate();
		swordline_pool = new ObjectPool<PoolableObject>(5, delegate
		{
			Eff_SwordLine swordline_obj = Instantiate(swordline_prefab);
			swordline_obj.Create(swordline_pool);
			return swordline_obj;
		});
		swordline_pool.Allocate();
		swordline1_pool = new ObjectPool<PoolableObject>(5, delegate
		{
			// The same factory pattern repeats for every sword line pool.
			Eff_SwordLine1 swordline_obj = Instantiate(swordline1_prefab);
			swordline_obj.Create(swordline1_pool);
			return swordline_obj;
		});
		swordline1_pool.Allocate();
		
		swordline2_pool = new ObjectPool<PoolableObject>(5, delegate
		{
			Eff_SwordLine2 swordline_obj = Instantiate(swordline2_prefab);
			swordline_obj.Create(swordline2_pool);
			return swordline_obj;
		});
		swordline2_pool.Allocate();
		
		swordline3_pool = new ObjectPool<PoolableObject>(5, delegate
		{
			Eff_SwordLine3 swordline_obj = Instantiate(swordline3_prefab);
			swordline_obj.Create(swordline3_pool);
			return swordline_obj;
		});
		swordline3_pool.Allocate();
	}

	void OnDestroy()
	{
		slash_pool.Dispose();
		// Clearing the field makes GetInstance return null once the registered manager is gone.
		if (singleton == this)
		{
			singleton = null;
		}
	}
}
