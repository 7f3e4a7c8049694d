/*
 * Turns touches and the Escape key into callbacks that callers assign to its public Action fields.
 * Each LateUpdate call polls touches first and then Escape. Only frames with exactly one or two
 * touches are handled; a frame with none, or with three or more, fires no touch callback.
 */
using System;
using UnityEngine;

/// <summary>
/// Turns one-finger and two-finger touches and the back key into callbacks, read once a frame in
/// LateUpdate.
/// </summary>
public class cInputManager : cSingleton<cInputManager>
{
    public Action<Vector3> OnTouchBegin;
    public Action<Vector3> OnTouchEnd;
    public Action<Vector3, Vector3, TouchPhase, TouchPhase> OnTwoTouchBegin;
    public Action<Vector3, Vector3, TouchPhase, TouchPhase> OnTwoTouchEnd;
    public Action OnEscapeEvent;

    #region LifeCycle

    public void Initialize()
    {
    }

    public void LateUpdate()
    {
        // Touch callbacks fire before the Escape callback within the same frame.
        UpdateTouch();

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (OnEscapeEvent != null)
            {
                OnEscapeEvent();
            }
        }
    }

    public void Destroy()
    {
        // Releases every subscriber so that no callback runs after shutdown.
        OnTouchBegin = null;
        OnTouchEnd = null;
        OnTwoTouchBegin = null;
        OnTwoTouchEnd = null;
        OnEscapeEvent = null;
    }

    #endregion

    #region Private

    private void UpdateTouch()
    {
        int touchCount = Input.touchCount;
        // Moved and Stationary phases fire nothing. Once a second finger lands the count is 2, so
        // lifting either finger then reports through OnTwoTouchEnd, not OnTouchEnd.
        if (touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);
            // Screen position in pixels, with z set to 0.
            Vector3 position = new Vector3(touch.position.x, touch.position.y, 0f);
            if (touch.phase == TouchPhase.Began)
            {
                if (OnTouchBegin != null)
                {
                    OnTouchBegin(position);
                }
            }
            else if (IsTouchEnd(touch.phase))
            {
                if (OnTouchEnd != null)
                {
                    OnTouchEnd(position);
                }
            }
        }
        else if (touchCount == 2)
        {
            Touch touch_1 = Input.GetTouch(0);
            Touch touch_2 = Input.GetTouch(1);
            Vector3 position_1 = new Vector3(touch_1.position.x, touch_1.position.y, 0f);
            Vector3 position_2 = new Vector3(touch_2.position.x, touch_2.position.y, 0f);
            // A begin wins over an end in the same frame, so if one finger lands as the other
            // lifts, only OnTwoTouchBegin fires.
            if (touch_1.phase == TouchPhase.Began || touch_2.phase == TouchPhase.Began)
            {
                if (OnTwoTouchBegin != null)
                {
                    OnTwoTouchBegin(position_1, position_2, touch_1.phase, touch_2.phase);
                }
            }
            else if (IsTouchEnd(touch_1.phase) || IsTouchEnd(touch_2.phase))
            {
                if (OnTwoTouchEnd != null)
                {
                    OnTwoTouchEnd(position_1, position_2, touch_1.phase, touch_2.phase);
                }
            }
        }
    }

    private bool IsTouchEnd(TouchPhase inPhase)
    {
        // Canceled counts as an end, so a touch the system interrupts still reports its release.
        return inPhase == TouchPhase.Ended || inPhase == TouchPhase.Canceled;
    }

    #endregion
}
