// Stand-in for NGUI's UISlider: a 0..1 value with a foreground widget that would be filled by it.
using UnityEngine;

/// <summary>
/// A progress bar holding a value between 0 and 1.
/// </summary>
public class UISlider : MonoBehaviour
{
    private float _value;
    private UIWidget _foreground;

    public float value
    {
        get { return _value; }
        set { _value = Mathf.Clamp01(value); }
    }

    /// <summary>
    /// The first UIWidget in the children, or a child "Foreground" of width 400 made when there is none.
    /// A property, so that the serialized-field filling leaves it alone.
    /// </summary>
    public UIWidget foregroundWidget
    {
        get
        {
            if (_foreground == null)
            {
                _foreground = GetComponentInChildren<UIWidget>();
            }
            if (_foreground == null)
            {
                GameObject go = new GameObject("Foreground");
                go.transform.SetParent(transform, false);
                _foreground = go.AddComponent<UIWidget>();
                _foreground.width = 400;
            }
            return _foreground;
        }
        set { _foreground = value; }
    }
}
