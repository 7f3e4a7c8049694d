// Stand-in for NGUI's UIWidget: a UI element with a size in pixels (placeholders draw nothing).
using UnityEngine;

/// <summary>
/// A sized UI element.
/// </summary>
public class UIWidget : MonoBehaviour
{
    public int width = 100;
    public int height = 100;
}
