// Stand-in for NGUI's UICamera: the UI hit test. Placeholders have no on-screen rects, so nothing is hit.
using UnityEngine;

/// <summary>
/// UI hit test that never hits.
/// </summary>
public class UICamera : MonoBehaviour
{
    public static bool Raycast(Vector3 inPos)
    {
        return false;
    }
}
