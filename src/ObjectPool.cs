using System.Collections.Generic;
using UnityEngine;

public class ObjectPool<T> where T : MonoBehaviour
{
    private int count;
    private System.Func<T> create;

    private Stack<T> free_objects = new Stack<T>(); // 쉬고 있는 오브젝트
    private List<T> all_objects = new List<T>(); // 풀이 만든 모든 오브젝트

    public ObjectPool()
    {
    }

    public ObjectPool(int count, System.Func<T> create)
    {
        this.count = count;
        this.create = create;
    }

    public void Allocate()
    {
        for (int i = 0; i < count; i++)
        {
            free_objects.Push(Create_Object());
        }
    }

    T Create_Object()
    {
        // create 안의 Create가 오브젝트를 꺼둔다
        T obj = create();
        all_objects.Add(obj);
        return obj;
    }

    public T PopObject()
    {
        if (free_objects.Count == 0)
        {
            free_objects.Push(Create_Object());
        }

        T obj = free_objects.Pop();
        obj.gameObject.SetActive(true);
        return obj;
    }

    public void PushObject(T obj)
    {
        // 오브젝트 자신의 코루틴에서 불릴 수 있으므로, 꺼서 코루틴이 멈추기 전에 먼저 보관한다
        if (!free_objects.Contains(obj))
        {
            free_objects.Push(obj);
        }
        obj.gameObject.SetActive(false);
    }

    public void Dispose()
    {
        for (int i = 0; i < all_objects.Count; i++)
        {
            // 씬이 바뀌며 이미 파괴된 오브젝트는 건너뛴다
            if (all_objects[i] != null)
            {
                Object.Destroy(all_objects[i].gameObject);
            }
        }
        all_objects.Clear();
        free_objects.Clear();
    }
}
