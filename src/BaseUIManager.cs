/*
 * Shared show and hide behaviour for popups driven by a set of NGUI tweens. Show plays every tween
 * forward and Hide plays every tween in reverse, and the finish of the tween sorted last signals
 * completion. On completion the caller's callback runs first. A shown popup then activates its
 * transparent object and limits the tk2d UI camera's raycasts to the NGUI layer. A hidden popup is
 * destroyed or deactivated, and the camera's saved mask is restored. isTweening makes a show or
 * hide wait until the running one finishes.
 */
using System;
using System.Collections;
using UnityEngine;

public abstract class BaseUIManager : MonoBehaviour {

    public bool detroyOnHide = true;
    public UITweener [] tweens;
    public GameObject transparent;

    protected bool isShowed;
    protected bool isTweening;
    private Action<ButtonName> onButtonClickCallback;
    private Action tweenFinishCallback;
    private LayerMask tk2dInitLayerMark;

    /// <summary>
    /// Sorts tweens by ascending delay plus duration, swapping whenever an earlier slot ends later
    /// than a later one, so the last element ends last. For example, end times 0.5, 0.3 and 0.4
    /// become 0.3, 0.4 and 0.5.
    /// </summary>
    private void Awake () {
        for (int i = 0; i<tweens.Length; i++) {
            for(int j = i; j< tweens.Length; j++) {
                if(tweens[i].delay + tweens[i].duration > tweens[j].delay + tweens[j].duration) {
                    UITweener tween = tweens[j];
                    tweens[j] = tweens[i];
                    tweens[i] = tween;
                }
            }
        }
        Utils.RegisterTweenFinishListener(tweens[tweens.Length - 1], OnAnimateTweenFinish);
	}

    private void OnAnimateTweenFinish () {
        isTweening = false;
        // The caller's callback runs before the popup is deactivated or destroyed.
        if (tweenFinishCallback != null)
            tweenFinishCallback();

        if (isShowed) {
            if (transparent != null) {
                transparent.SetActive(true);
            }
            DisableTk2dTouchEvent();
        } else {
            if (transparent != null) {
                transparent.SetActive(false);
            }
            if (detroyOnHide) {
                DestroyPopup();
            } else {
                gameObject.SetActive(false);
            }
            EnableTk2dTouchEvent();
        }
    }

    public void RegisterTweenForButtonFinish (Action<ButtonName> onButtonClick) {
        onButtonClickCallback = onButtonClick;
    }

    protected void DispatchTweenForButtonFinishEvent (ButtonName buttonName) {
        if(onButtonClickCallback != null) {
            onButtonClickCallback(buttonName);
        }
    }

    public virtual void Show (Action callbackWhenFinish) {
        if (!isShowed) {
            // The camera's current mask is saved before showing narrows it, so
            // EnableTk2dTouchEvent can restore it after the hide.
            tk2dUICamera tk2dCamera = FindObjectOfType<tk2dUICamera>();
            if (tk2dCamera != null) {
                tk2dInitLayerMark = tk2dCamera.FilteredMask;
            }
            isShowed = true;
            ActivePopup();
            tweenFinishCallback = callbackWhenFinish;
            StartCoroutine(ShowWithTween());
        }
    }

    public virtual void Hide (Action callbackWhenFinish) {
        if (isShowed) {
            isShowed = false;
            tweenFinishCallback = callbackWhenFinish;
            StartCoroutine(HideWithTween());
        }
    }

    protected IEnumerator ShowWithTween () {
        // Waits frame by frame while another show or hide is running; OnAnimateTweenFinish clears
        // isTweening.
        while (isTweening) {
            yield return new WaitForEndOfFrame();
        }
        isTweening = true;

        for (int i = 0; i < tweens.Length; i++) {
            tweens[i].PlayForward();
        }
    }

    protected IEnumerator HideWithTween () {
        while (isTweening) {
            yield return new WaitForEndOfFrame();
        }
        isTweening = true;

        for (int i = 0; i < tweens.Length; i++) {
            tweens[i].PlayReverse();
        }
    }

    private void DisableTk2dTouchEvent () {
        tk2dUICamera tk2dCamera = FindObjectOfType<tk2dUICamera>();
        if (tk2dCamera != null) {
            tk2dCamera.AssignRaycastLayerMask(1 << LayerMask.NameToLayer("NGUI"));
        }
    }

    private void EnableTk2dTouchEvent () {
        tk2dUICamera tk2dCamera = FindObjectOfType<tk2dUICamera>();
        if (tk2dCamera != null) {
            tk2dCamera.AssignRaycastLayerMask(tk2dInitLayerMark);
        }
    }

    public bool IsShowed{
        get {
            return isShowed;
        }
    }

    public float TotalTweenTime {
        get {
            // Relies on the sort in Awake, which places the tween with the latest end time last.
            return tweens[tweens.Length - 1].duration + tweens[tweens.Length-1].delay;
        }
    }

    public void DestroyPopup () {
        if (gameObject.activeSelf) {
            GameObject.Destroy(gameObject);
        }
    }

    public void ActivePopup () {
        if (!gameObject.activeSelf) {
            gameObject.SetActive(true);
        }
    }
}
