// What Unity's scene files do for the scripts: objects with their components, inspector values, and
// the UI leaves (texts, images, plain objects, sounds...) that a script's fields point at.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

static class Scene
{
    static readonly Type[] leaf_types = { typeof(Text), typeof(Image), typeof(Button), typeof(AudioSource), typeof(Animator), typeof(ParticleSystem), typeof(SpriteRenderer), typeof(Shake) };

    /// <summary>A new object holding one script, with a leaf for each UI field the scene leaves unset.</summary>
    public static T Add<T>(string name, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        T c = go.AddComponent<T>();
        Fill(c, name, go.transform);
        return c;
    }

    public static GameObject Go(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        go.SetActive(active);
        return go;
    }

    public static T Leaf<T>(string name, Transform parent = null, bool active = true) where T : Component
    {
        return Go(name, parent, active).AddComponent<T>();
    }

    /// <summary>Fills the unset serialized fields of a script: plain objects start hidden, the rest shown.</summary>
    static void Fill(object target, string owner, Transform parent)
    {
        for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if ((!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.GetCustomAttribute<HideInInspector>() != null || f.GetValue(target) != null) continue;
                string name = owner + "." + f.Name;
                if (f.FieldType == typeof(GameObject)) f.SetValue(target, Go(name, parent, false));
                else if (leaf_types.Contains(f.FieldType)) f.SetValue(target, Go(name, parent).AddComponent(f.FieldType));
                else if (f.FieldType.IsClass && f.FieldType.GetCustomAttribute<SerializableAttribute>() != null && !f.FieldType.IsArray && f.FieldType.GetConstructor(Type.EmptyTypes) != null)
                {
                    object inner = Activator.CreateInstance(f.FieldType);
                    Fill(inner, owner, parent);
                    f.SetValue(target, inner);
                }
            }
        }
    }

    /// <summary>Moves the leaves of a script into a window, so they show only while it is open.</summary>
    public static void Into(GameObject window, params Component[] owners)
    {
        foreach (Component owner in owners)
            foreach (Transform leaf in Enumerable.Range(0, owner.transform.childCount).Select(owner.transform.GetChild).ToList())
                if (leaf.gameObject != window) leaf.SetParent(window.transform);
    }

    public static void Into(GameObject window, params GameObject[] leaves)
    {
        foreach (GameObject leaf in leaves) leaf.transform.SetParent(window.transform);
    }

    /// <summary>Objects that switch themselves off after a while (effects and popups).</summary>
    public static void Timer(float off_time, params GameObject[] objs)
    {
        foreach (GameObject go in objs) go.AddComponent<ObjectTimer>().off_time = off_time;
    }

    public static T[] Many<T>(string name, int count, Transform parent = null, bool active = true) where T : Component
    {
        return Enumerable.Range(0, count).Select(i => Leaf<T>(name + i, parent, active)).ToArray();
    }

    public static Sprite Art(string path) { return Resources.Load<Sprite>(path); }

    /// <summary>Takes an object out of the scene to be copied by Instantiate, as a prefab asset is.</summary>
    public static T Prefab<T>(string name) where T : Component
    {
        T c = Add<T>(name);
        Engine.MakePrefab(c.gameObject);
        return c;
    }
}
