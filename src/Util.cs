using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lookups and object helpers shared by the scripts. Where a bool is taken, false keeps a miss out of the error log.
/// </summary>
public static class Util
{
    /// <summary>
    /// The object at path below parent: the path's first name is looked for at any depth, breadth first, active or
    /// not; the rest of the path follows from there. Null when there is none.
    /// </summary>
    public static GameObject Find(GameObject parent, string path, bool isErrorLog = true)
    {
        GameObject found = null;
        if (parent != null)
        {
            string[] names = path.Split(new char[] { '/' }, 2);
            Queue<Transform> queue = new Queue<Transform>();
            queue.Enqueue(parent.transform);
            while (queue.Count > 0 && found == null)
            {
                Transform t = queue.Dequeue();
                for (int i = 0; i < t.childCount && found == null; i++)
                {
                    Transform child = t.GetChild(i);
                    if (child.name == names[0])
                    {
                        Transform last = names.Length > 1 ? child.Find(names[1]) : child;
                        if (last != null)
                        {
                            found = last.gameObject;
                        }
                    }
                    queue.Enqueue(child);
                }
            }
        }
        if (found == null && isErrorLog)
        {
            DebugTool.LogError("Util.Find: " + path + " not found");
        }
        return found;
    }

    /// <summary>
    /// The object at path below the active object named parentName.
    /// </summary>
    public static GameObject Find(string parentName, string path, bool isErrorLog = true)
    {
        return Find(FindActive(parentName, isErrorLog), path, isErrorLog);
    }

    /// <summary>
    /// The active object of that name or path.
    /// </summary>
    public static GameObject FindActive(string name, bool isErrorLog = true)
    {
        GameObject obj = GameObject.Find(name);
        if (obj == null && isErrorLog)
        {
            DebugTool.LogError("Util.FindActive: " + name + " not found");
        }
        return obj;
    }

    /// <summary>
    /// The object's direct children.
    /// </summary>
    public static List<GameObject> GetAllChild(GameObject obj)
    {
        List<GameObject> list = new List<GameObject>();
        for (int i = 0; i < obj.transform.childCount; i++)
        {
            list.Add(obj.transform.GetChild(i).gameObject);
        }
        return list;
    }

    public static T GetComponent<T>(GameObject obj, bool isErrorLog = true) where T : Component
    {
        T component = obj.GetComponent<T>();
        if (component == null && isErrorLog)
        {
            DebugTool.LogError("Util.GetComponent: " + typeof(T).Name + " not on " + obj.name);
        }
        return component;
    }

    public static T AddComponentIfNotExist<T>(GameObject obj) where T : Component
    {
        T component = obj.GetComponent<T>();
        if (component == null)
        {
            component = obj.AddComponent<T>();
        }
        return component;
    }

    public static void Destroy(Object obj)
    {
        Object.Destroy(obj);
    }

    public static T Instantiate<T>(T original) where T : Object
    {
        return (T)Object.Instantiate(original);
    }

    public static T ResourceLoad<T>(string path) where T : Object
    {
        return Resources.Load<T>(path);
    }

    public static T ResourceInstantiate<T>(string path) where T : Object
    {
        return Instantiate(ResourceLoad<T>(path));
    }
}
