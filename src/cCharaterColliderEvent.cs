/*
 * Relays Unity trigger enter and exit events from the collider on its object to callbacks that the
 * owner sets. Events are dropped when no callback is set. cCharacter sets only the enter callback
 * on its relays, so exit events go nowhere there.
 */
using System;
using UnityEngine;

public class cCharaterColliderEvent : MonoBehaviour {
    private cCharacter _parent;

    private Action<Collider> _triggerEnterCallback;
    private Action<Collider> _triggerExitCallback;

    public void Init(cCharacter inParent) {
        _parent = inParent;
    }

    /// <summary>
    /// Replaces any earlier callback; passing null turns the event off.
    /// </summary>
    public void SetTriggerEnterCallback(Action<Collider> inTriggerEnterCallback) {
        _triggerEnterCallback = inTriggerEnterCallback;
    }

    public void SetTriggerExitCallback(Action<Collider> inTriggerExitCallback) {
        _triggerExitCallback = inTriggerExitCallback;
    }

    private void OnTriggerEnter(Collider inOtherCol) {
        if (_triggerEnterCallback == null) {
            return;
        }

        _triggerEnterCallback(inOtherCol);
    }

    private void OnTriggerExit(Collider inOtherCol) {
        if (_triggerExitCallback == null) {
            return;
        }

        _triggerExitCallback(inOtherCol);
    }
}
