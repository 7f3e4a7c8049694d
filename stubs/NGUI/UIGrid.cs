// Stand-in for NGUI's UIGrid: lays out its active children in a row, cellWidth apart.
using UnityEngine;

/// <summary>
/// A one-row layout of the active children, in child order.
/// </summary>
public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;

    public void Reposition()
    {
        int index = 0;
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform child = transform.GetChild(i);
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            child.localPosition = new Vector3(index * cellWidth, 0f, 0f);
            ++index;
        }
    }
}
