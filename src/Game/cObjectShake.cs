using UnityEngine;

/// <summary>
/// Shakes its transform's local position at random for a while, then puts it back where it was.
/// </summary>
public class cObjectShake : cMonoBehaviourBase
{
    #region Member

    private Vector3 _originLocalPosition = Vector3.zero;
    private float _shakeAmount = 0f;
    private float _shakeTime = 0f;
    private bool _isShake = false;

    #endregion

    #region Public

    /// <summary>
    /// A new shake during one restarts the time but keeps the first resting position.
    /// </summary>
    public void StartShake(float inAmount, float inTime)
    {
        if (_isShake == false)
        {
            _originLocalPosition = _transform.localPosition;
        }

        _shakeAmount = inAmount;
        _shakeTime = inTime;
        _isShake = true;
    }

    public void StopShake()
    {
        if (_isShake == false)
        {
            return;
        }

        _isShake = false;
        _shakeTime = 0f;
        _transform.localPosition = _originLocalPosition;
    }

    #endregion

    #region Private

    private void Update()
    {
        if (_isShake == false)
        {
            return;
        }

        _shakeTime -= cTime.GameTime.DeltaTime;
        if (_shakeTime <= 0f)
        {
            StopShake();
            return;
        }

        Vector3 offset = new Vector3(Random.Range(-_shakeAmount, _shakeAmount),
            Random.Range(-_shakeAmount, _shakeAmount), Random.Range(-_shakeAmount, _shakeAmount));
        _transform.localPosition = _originLocalPosition + offset;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        _isShake = false;
    }

    #endregion
}
