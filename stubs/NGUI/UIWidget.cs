// Stand-in for NGUI's UIWidget: a UI element with a width in pixels (placeholders draw nothing).
using UnityEngine;

/// <summary>
/// A UI element with a width.
/// </summary>
public class UIWidget : MonoBehaviour
{
    public int width = 100;
}
