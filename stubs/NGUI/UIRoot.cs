// Stand-in for NGUI's UIRoot: the top of the UI tree, under which cUIManager places the UIs.
using UnityEngine;

/// <summary>
/// Root of the UI hierarchy; no scaling work is done.
/// </summary>
public class UIRoot : MonoBehaviour
{
}
