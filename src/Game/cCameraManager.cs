using UnityEngine;

/// <summary>
/// Follow camera: the look point follows a target (or stays at a fixed point), and the forward
/// offset, the distance and the two angles each ease toward their target values at their own
/// speeds on every fixed step.
/// </summary>
public class cCameraManager : cMonoSingleton<cCameraManager>
{
    #region Serializable

    [Space(5)]
    [Header("--- Property ---")]
    [SerializeField]
    private Camera _mainCamera = null;

    #endregion

    #region Member

    private Transform _followTargetTransform = null;
    private Vector3 _targetPosition = Vector3.zero;

    private float _moveSpeed = 7f;
    private float _rotationSpeed = 2.5f;
    private float _distanceSpeed = 2f;

    private float _forwardOffset = 0f;
    private float _targetForwardOffset = 0f;
    private float _distance = 10f;
    private float _targetDistance = 10f;
    private float _verticalAngle = 30f;
    private float _targetVerticalAngle = 30f;
    private float _horizentalAngle = 0f;
    private float _targetHorizentalAngle = 0f;

    #endregion

    #region Property

    public Camera MainCamera { get { return _mainCamera; } }

    #endregion

    #region Public

    public void EnableMainCamera(bool inEnable)
    {
        if (_mainCamera == null)
        {
            return;
        }

        _mainCamera.enabled = inEnable;
    }

    public void SetCameraMoveSpeed(float inSpeed)
    {
        _moveSpeed = inSpeed;
    }

    public void SetCameraRotationSpeed(float inSpeed)
    {
        _rotationSpeed = inSpeed;
    }

    public void SetCameraDistanceSpeed(float inSpeed)
    {
        _distanceSpeed = inSpeed;
    }

    /// <summary>
    /// The look point sits this far ahead of the target along z; it eases at the move speed.
    /// </summary>
    public void SetTargetForwardOffset(float inOffset)
    {
        _targetForwardOffset = inOffset;
    }

    /// <summary>
    /// A null target keeps the look point where it is, so InitMainCamera can fix it.
    /// </summary>
    public void SetFollowTargetTransform(Transform inTarget, bool inIsImmediately)
    {
        _followTargetTransform = inTarget;

        if (inIsImmediately && _followTargetTransform != null)
        {
            _targetPosition = _followTargetTransform.position;
            ApplyCameraTransform();
        }
    }

    /// <summary>
    /// Places the camera at once around a fixed point; the current forward offset target is
    /// applied at once too.
    /// </summary>
    public void InitMainCamera(Vector3 inTargetPosition, float inDistance, float inVerticalAngle, float inHorizentalAngle)
    {
        _targetPosition = inTargetPosition;
        _forwardOffset = _targetForwardOffset;
        SetCameraDistance(inDistance, true);
        SetCameraVerticalRotation(inVerticalAngle, true);
        SetCameraHorizentalRotation(inHorizentalAngle, true);

        ApplyCameraTransform();
    }

    public void SetCameraDistance(float inDistance, bool inIsImmediately)
    {
        _targetDistance = inDistance;

        if (inIsImmediately)
        {
            _distance = inDistance;
        }
    }

    public void SetCameraVerticalRotation(float inAngle, bool inIsImmediately)
    {
        _targetVerticalAngle = inAngle;

        if (inIsImmediately)
        {
            _verticalAngle = inAngle;
        }
    }

    public void SetCameraHorizentalRotation(float inAngle, bool inIsImmediately)
    {
        _targetHorizentalAngle = inAngle;

        if (inIsImmediately)
        {
            _horizentalAngle = inAngle;
        }
    }

    /// <summary>
    /// Called on every fixed step by cGameManager: eases every value toward its target, then
    /// places the camera.
    /// </summary>
    public void UpdateCamera()
    {
        if (_mainCamera == null)
        {
            return;
        }

        float deltaTime = cTime.GameTime.FixedDeltaTime;

        if (_followTargetTransform != null)
        {
            _targetPosition = Vector3.Lerp(_targetPosition, _followTargetTransform.position, Mathf.Clamp01(_moveSpeed * deltaTime));
        }

        _forwardOffset = Mathf.Lerp(_forwardOffset, _targetForwardOffset, Mathf.Clamp01(_moveSpeed * deltaTime));
        _distance = Mathf.Lerp(_distance, _targetDistance, Mathf.Clamp01(_distanceSpeed * deltaTime));
        _verticalAngle = Mathf.Lerp(_verticalAngle, _targetVerticalAngle, Mathf.Clamp01(_rotationSpeed * deltaTime));
        _horizentalAngle = Mathf.Lerp(_horizentalAngle, _targetHorizentalAngle, Mathf.Clamp01(_rotationSpeed * deltaTime));

        ApplyCameraTransform();
    }

    #endregion

    #region Private

    /// <summary>
    /// The camera sits distance back from the look point along its own rotation, so it looks
    /// straight at that point.
    /// </summary>
    private void ApplyCameraTransform()
    {
        if (_mainCamera == null)
        {
            return;
        }

        Vector3 lookPosition = _targetPosition + (Vector3.forward * _forwardOffset);
        Quaternion rotation = Quaternion.Euler(_verticalAngle, _horizentalAngle, 0f);

        Transform cameraTransform = _mainCamera.transform;
        cameraTransform.position = lookPosition - (rotation * Vector3.forward * _distance);
        cameraTransform.rotation = rotation;
    }

    #endregion
}
