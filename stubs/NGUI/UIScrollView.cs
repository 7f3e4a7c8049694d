// Stand-in for NGUI's UIScrollView: the draggable list area; only its enabled flag is used.
using UnityEngine;

/// <summary>
/// A scroll area (no dragging: the host centres items through UICenterOnChild).
/// </summary>
public class UIScrollView : MonoBehaviour
{
}
