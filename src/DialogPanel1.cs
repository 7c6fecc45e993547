using UnityEngine;

/// <summary>
/// The one-button dialog, made from the prefab "Prefab/Dialog/DialogPanel1" (this component, with children "message"
/// and "Button_Back/label"). selectedButton stays None until the button is tapped; the caller destroys the dialog.
/// </summary>
public class DialogPanel1 : MonoBehaviour
{
    public enum SELECT_BUTTON
    {
        None,
        Button1,
    }

    public SELECT_BUTTON selectedButton = SELECT_BUTTON.None;

    public string messageText
    {
        set { Util.Find(gameObject, "message").GetComponent<UILabel>().text = value; }
    }

    /// <summary>
    /// Makes a dialog under parent and shows it.
    /// </summary>
    public static DialogPanel1 ShowDialogBox(GameObject parent)
    {
        GameObject obj = Util.ResourceInstantiate<GameObject>("Prefab/Dialog/DialogPanel1");
        obj.transform.parent = parent.transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        UIButtonMessage button = Util.AddComponentIfNotExist<UIButtonMessage>(Util.Find(obj, "Button_Back"));
        button.target = obj;
        button.functionName = "OnButton1";
        obj.SetActive(true);
        return obj.GetComponent<DialogPanel1>();
    }

    public void SetButtonText(string text)
    {
        Util.Find(gameObject, "Button_Back/label").GetComponent<UILabel>().text = text;
    }

    void OnButton1()
    {
        selectedButton = SELECT_BUTTON.Button1;
    }
}
