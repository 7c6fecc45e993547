// Replaces NGUI's (2.x) UIButtonMessage; not NGUI.
using UnityEngine;

/// <summary>
/// On a click, sends functionName to target (or to its own object when target is null) with its
/// own object as the argument; nothing when functionName is empty.
/// </summary>
public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    void OnClick()
    {
        if (string.IsNullOrEmpty(functionName))
        {
            return;
        }
        GameObject receiver = target == null ? gameObject : target;
        receiver.SendMessage(functionName, gameObject);
    }
}
