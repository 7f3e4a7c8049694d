using UnityEngine;

/// <summary>
/// Story screen shown when a run is entered; its clip's end event runs the complete callback.
/// </summary>
public class cUI_StoryLoading : cUIBase
{
    [Space(5f)]
    [Header("--- Property ---")]
    [SerializeField] private Animator _animator;

    private System.Action _completeCallback;

    private const string STORY_ANIMATION_NAME = "UI_StoryLoading";

    public override void OnCreate()
    {
        base.OnCreate();

        _uiKey = eUIKey.STORY_LOADING;
        _uiType = eUI_TYPE.MAIN;
    }

    /// <summary>
    /// The clip starts on show; the callback is set right after and is read only at the clip's end.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();

        _animator.enabled = true;
        _animator.Rebind();
        _animator.Play(STORY_ANIMATION_NAME);
    }

    public void SetCompleteCallback(System.Action inCallback)
    {
        _completeCallback = inCallback;
    }

    /// <summary>
    /// Called by the end event of the story clip.
    /// </summary>
    public void OnFinished_StoryLoading()
    {
        if (_completeCallback != null)
        {
            System.Action callback = _completeCallback;
            _completeCallback = null;
            callback();
        }
    }

    public override void OnRemove()
    {
        base.OnRemove();

        _completeCallback = null;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        _completeCallback = null;
    }
}
