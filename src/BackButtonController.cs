using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The device's back key. Screens and dialogs push a target (object and message name); the back key sends
/// the message of the top target. Remove takes the top target off, Reset clears them all.
/// </summary>
public class BackButtonController : MonoBehaviour
{
    private static BackButtonController instance;

    private readonly List<KeyValuePair<GameObject, string>> targets = new List<KeyValuePair<GameObject, string>>();

    public static void SetTarget(GameObject target, string message)
    {
        GetInstance().targets.Add(new KeyValuePair<GameObject, string>(target, message));
    }

    public static void Remove()
    {
        List<KeyValuePair<GameObject, string>> list = GetInstance().targets;
        if (list.Count > 0)
        {
            list.RemoveAt(list.Count - 1);
        }
    }

    public static void Reset()
    {
        GetInstance().targets.Clear();
    }

    private static BackButtonController GetInstance()
    {
        if (instance == null)
        {
            instance = new GameObject("BackButtonController").AddComponent<BackButtonController>();
        }
        return instance;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && targets.Count > 0)
        {
            KeyValuePair<GameObject, string> top = targets[targets.Count - 1];
            top.Key.SendMessage(top.Value);
        }
    }
}
