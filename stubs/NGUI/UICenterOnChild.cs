// Stand-in for NGUI's UICenterOnChild: centring a list on one child, reported through onCenter.
using UnityEngine;

/// <summary>
/// Keeps the centred child and tells onCenter about it.
/// </summary>
public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public OnCenterCallback onCenter;

    /// <summary>
    /// A property, so that the serialized-field filling leaves it empty.
    /// </summary>
    public GameObject centeredObject { get; private set; }

    public void CenterOn(Transform target)
    {
        centeredObject = target != null ? target.gameObject : null;
        if (onCenter != null && centeredObject != null)
        {
            onCenter(centeredObject);
        }
    }
}
