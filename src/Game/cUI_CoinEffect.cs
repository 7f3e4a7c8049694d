/*
 * Init puts the object at the start point and labels the count. Update then moves it in a straight
 * line by game delta time, reaching the target after MOVE_TIME seconds, and destroys it on the
 * frame it arrives.
 */
using UnityEngine;

/// <summary>
/// Coins flying from one point to another over about a second; the object destroys itself on
/// arrival.
/// </summary>
public class cUI_CoinEffect : cMonoBehaviourBase
{
    [Space(5f)]
    [Header("--- Property ---")]
    [SerializeField] private UILabel _countLabel;

    private Vector3 _fromPosition;
    private Vector3 _toPosition;
    private float _time;
    private bool _isMove;

    private const float MOVE_TIME = 1.0f;

    public void Init(Vector3 inFromPosition, Vector3 inToPosition, int inCount)
    {
        _fromPosition = inFromPosition;
        _toPosition = inToPosition;
        _time = 0f;
        _isMove = true;

        _countLabel.text = "+" + inCount.ToString();
        _transform.position = _fromPosition;
    }

    private void Update()
    {
        if (_isMove == false)
        {
            return;
        }

        _time += cTime.GameTime.DeltaTime;
        // Example: at 0.25 s the rate is 0.25, a quarter of the way; Clamp01 keeps a long last
        // frame from overshooting the target.
        float rate = Mathf.Clamp01(_time / MOVE_TIME);
        _transform.position = Vector3.Lerp(_fromPosition, _toPosition, rate);

        if (rate >= 1f)
        {
            _isMove = false;
            Destroy(_gameObject);
        }
    }
}
