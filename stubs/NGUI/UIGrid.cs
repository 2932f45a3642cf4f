// Stand-in for NGUI's UIGrid: lays its children out in rows or columns of fixed-size cells.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public enum Sorting
    {
        None,
        Alphabetic,
        Horizontal,
        Vertical,
        Custom,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    // Cells per row (Horizontal) or per column (Vertical); 0 means one unbroken line.
    public int maxPerLine;
    public bool hideInactive = true;

    protected virtual void Start()
    {
        Reposition();
    }

    public void Reposition()
    {
        LayOut(GetChildList());
    }

    public void AddChild(Transform trans)
    {
        trans.parent = transform;
        Reposition();
    }

    // The child stays where it is in the hierarchy; the others close the gap it leaves.
    public bool RemoveChild(Transform t)
    {
        List<Transform> list = GetChildList();
        if (!list.Remove(t)) return false;
        LayOut(list);
        return true;
    }

    // Hook for Sorting.Custom: subclasses order the list.
    protected virtual void Sort(List<Transform> list)
    {
    }

    List<Transform> GetChildList()
    {
        var list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (!hideInactive || child.gameObject.activeSelf) list.Add(child);
        }
        switch (sorting)
        {
            case Sorting.Alphabetic:
                list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
                break;
            case Sorting.Horizontal:
                list.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
                break;
            case Sorting.Vertical:
                list.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
                break;
            case Sorting.Custom:
                Sort(list);
                break;
        }
        return list;
    }

    // First cell at the grid's origin, rows going down (-y) and columns going right (+x); z is kept.
    void LayOut(List<Transform> list)
    {
        int along = 0;
        int across = 0;
        foreach (Transform t in list)
        {
            float z = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * along, -cellHeight * across, z)
                : new Vector3(cellWidth * across, -cellHeight * along, z);
            if (++along == maxPerLine)
            {
                along = 0;
                across++;
            }
        }
    }
}
