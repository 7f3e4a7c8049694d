/*
 * Loading screen that plays a circle-mask fade in or fade out and then calls back. FadeIn and
 * FadeOut store a callback and start an animator state. OnFinished_FadeIn or OnFinished_FadeOut
 * must be called next. That starts a coroutine which waits half a second and runs the stored
 * callback once. OnInit keeps the animator off until the first FadeIn.
 */
using UnityEngine;

public class cUI_Loading : cUIBase
{
    [Space(5f)]
    [Header("--- Property ---")]
    [SerializeField] private Animator _animator;

    private System.Action _fadeInCallback;
    private System.Action _fadeOutCallback;
    private WaitForSeconds _waitForSeconds;

    public override void OnCreate()
    {
        base.OnCreate();

        _uiKey = eUIKey.LOADING;
        _uiType = eUI_TYPE.MAIN;

        if (_waitForSeconds == null)
        {
            // Both coroutines share this one cached half-second wait instead of allocating a new
            // one per fade.
            _waitForSeconds = new WaitForSeconds(0.5f);
        }
    }

    public override void OnInit()
    {
        base.OnInit();

        // With the animator disabled, no fade state plays until FadeIn turns it back on.
        _animator.enabled = false;
    }

    public void FadeIn(System.Action inCallback)
    {
        _fadeInCallback = inCallback;

        _animator.enabled = true;
        _animator.Play("UI_Loading_CircleMask_FadeIn");
    }

    public void OnFinished_FadeIn()
    {
        StartCoroutine(FadeInWaitCoroutine());
    }

    System.Collections.IEnumerator FadeInWaitCoroutine()
    {
        yield return _waitForSeconds;

        if (_fadeInCallback != null)
        {
            _fadeInCallback();
            // Clearing the callback after the call stops a second finish notification from running
            // it again.
            _fadeInCallback = null;
        }
    }

    public void FadeOut(System.Action inCallback)
    {
        _fadeOutCallback = inCallback;

        // Rebind resets the animator to its default state before the fade-out state plays.
        _animator.Rebind();
        _animator.Play("UI_Loading_CircleMask_FadeOut");
    }

    public void OnFinished_FadeOut()
    {
        StartCoroutine(FadeOutWaitCoroutine());
    }

    System.Collections.IEnumerator FadeOutWaitCoroutine()
    {
        yield return _waitForSeconds;

        if (_fadeOutCallback != null)
        {
            _fadeOutCallback();
            _fadeOutCallback = null;
        }
    }

    public override void OnRemove()
    {
        base.OnRemove();

        _fadeInCallback = null;
        _fadeOutCallback = null;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        _fadeInCallback = null;
        _fadeOutCallback = null;
    }
}
