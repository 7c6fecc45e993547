// Replaces NGUI's (2.x) panel, grid, table and scroll bar; not NGUI. Only the values the scripts
// set and read; the grid lays its children out in name order along x.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public Vector4 clipRange;
}

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public bool repositionNow;

    void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    public void Reposition()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            list.Add(transform.GetChild(i));
        }
        list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        for (int i = 0; i < list.Count; i++)
        {
            Vector3 p = list[i].localPosition;
            list[i].localPosition = new Vector3(cellWidth * i, 0, p.z);
        }
    }
}

public class UITable : MonoBehaviour
{
    /// <summary>Nothing is laid out here: the table's look is not simulated.</summary>
    public void Reposition()
    {
    }
}

public class UIScrollBar : MonoBehaviour
{
    private float _scrollValue;

    public float scrollValue
    {
        get { return _scrollValue; }
        set { _scrollValue = value < 0 ? 0 : (value > 1 ? 1 : value); }
    }
}
