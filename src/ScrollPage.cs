using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pages through the children of its object (posters, list rows): page n is shown by sliding the object
/// n grid cells to the left. The pages that the player can touch carry a SwipeContents.
/// </summary>
public class ScrollPage : MonoBehaviour
{
    private int bannerNum;
    private int page;

    /// <summary>
    /// The touch state of the page shown now.
    /// </summary>
    public SwipeContents swipe
    {
        get
        {
            List<SwipeContents> pages = new List<SwipeContents>();
            for (int i = 0; i < transform.childCount; i++)
            {
                SwipeContents contents = transform.GetChild(i).GetComponent<SwipeContents>();
                if (contents != null)
                {
                    pages.Add(contents);
                }
            }
            pages.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
            return pages[page];
        }
    }

    public void SetBannerNum(int num)
    {
        bannerNum = num;
    }

    public void SetPosSuddenly(int num)
    {
        page = num;
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3(-GetComponent<UIGrid>().cellWidth * page, pos.y, pos.z);
    }

    public void SetNewPos(int num, bool playSE)
    {
        if (playSE)
        {
            AudioToolkitRequest.PlaySE("se_menu_slide_l");
        }
        SetPosSuddenly(num);
    }

    /// <summary>
    /// The next page; after the last one, the first.
    /// </summary>
    public void SetNextPosNoSE()
    {
        SetNewPos((page + 1) % bannerNum, false);
    }
}
