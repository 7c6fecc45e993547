using UnityEngine;

/// <summary>
/// A page of a ScrollPage: records whether the player is touching it.
/// </summary>
public class SwipeContents : MonoBehaviour
{
    public bool isTouch;

    void OnPress(bool isPressed)
    {
        isTouch = isPressed;
    }
}
