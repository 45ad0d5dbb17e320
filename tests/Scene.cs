using System;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Does what a scene file does in Unity: makes an object with its component and gives each empty
/// reference field an object of its own, as the scene's author would have dragged one in.
/// </summary>
static class Scene
{
    /// <summary>
    /// A fresh host, the example's title and first scene, run until the game is in Menu.
    /// </summary>
    public static void Start(Action fillTitle = null)
    {
        Host.Reset();
        Host.echo = false;
        Example.Title.Fill();
        fillTitle?.Invoke();
        Example.FirstScene.Build();
        Host.Frame();
    }

    public static T Make<T>(Action<T> set = null, Transform parent = null) where T : Component
    {
        var go = new GameObject(typeof(T).Name, typeof(RectTransform));
        go.SetActive(false);
        go.transform.SetParent(parent);
        T c = go.AddComponent<T>();
        set?.Invoke(c);
        Wire(c, 2);
        go.SetActive(true);
        return c;
    }

    public static T Prefab<T>() where T : Component
    {
        GameObject go = Host.Prefab(typeof(T).Name);
        T c = go.AddComponent<T>();
        Wire(c, 2);
        return c;
    }

    static void Wire(Component c, int depth)
    {
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type t = f.FieldType;
            if (!typeof(UnityEngine.Object).IsAssignableFrom(t) || t.IsAbstract || (UnityEngine.Object)f.GetValue(c) != null)
                continue;
            if (!typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject))
            {
                var asset = (UnityEngine.Object)Activator.CreateInstance(t);
                asset.name = f.Name;
                f.SetValue(c, asset);
                continue;
            }
            if (depth == 0)
                continue;
            var child = new GameObject(f.Name, typeof(RectTransform));
            child.transform.SetParent(c.transform);
            object v = child;
            if (typeof(Transform).IsAssignableFrom(t))
                v = child.transform;
            else if (t != typeof(GameObject))
            {
                Component part = child.AddComponent(t);
                if (t.Namespace == null)
                    Wire(part, depth - 1);
                v = part;
            }
            f.SetValue(c, v);
        }
    }
}
