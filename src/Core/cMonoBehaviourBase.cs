/*
 * Base for game behaviours that caches its transform and game object in Awake. Every helper reads
 * those caches, so calling one before Awake has run, or overriding Awake without calling
 * base.Awake, throws on a null field.
 */
using UnityEngine;

/// <summary>
/// Base behaviour that caches its transform and game object in Awake and wraps the common calls.
/// </summary>
public class cMonoBehaviourBase : MonoBehaviour
{
    protected Transform _transform;
    protected GameObject _gameObject;

    public Transform Transform { get { return _transform; } }
    public GameObject GameObject { get { return _gameObject; } }

    protected virtual void Awake()
    {
        _transform = transform;
        _gameObject = gameObject;
    }

    protected virtual void OnDestroy()
    {
    }

    public Vector3 GetPosition()
    {
        return _transform.position;
    }

    public void SetPosition(Vector3 inPosition)
    {
        _transform.position = inPosition;
    }

    /// <summary>
    /// Defaults to false, which keeps the local position; Unity's one-argument SetParent keeps the
    /// world position instead.
    /// </summary>
    public void SetParent(Transform inParent, bool inWorldPositionStays = false)
    {
        _transform.SetParent(inParent, inWorldPositionStays);
    }

    public void SetActive(bool inActive)
    {
        _gameObject.SetActive(inActive);
    }

    public bool IsActive()
    {
        // activeSelf is this object's own flag, so this is true even while a parent is inactive.
        return _gameObject.activeSelf;
    }
}
