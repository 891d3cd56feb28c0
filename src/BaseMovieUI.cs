/*
 * Drives an overlay that fades and slides between hidden and visible through a four-state machine.
 * Show and Hide only pick the state and direction. Update moves currentTime between 0 and 1 at
 * Speed per second and applies it through SetParams to material alpha and vertical position. Once
 * visible, the overlay hides itself after HIDE_INTERVAL seconds unless touches on its colliders or
 * a skip press push that deadline back. Button presses are forwarded as integer ids through the
 * UIButtonClick event.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BaseMovieUI : MonoBehaviour {
    public enum MovieUIState { Hidden, Showing, Visible, Hiding }

    public const int BUTTON_SKIP = 0;
    public const int BUTTON_SUBTITLES = 1;

    /// <summary>
    /// Local y at time 0; VisibleY is the y at time 1, and the values between them are linearly
    /// interpolated.
    /// </summary>
    public float HiddenY = 5.5f;
    public float VisibleY;
    /// <summary>
    /// Fraction of the full fade per second, so 2.5 makes a full show or hide take 0.4 seconds.
    /// </summary>
    public float Speed = 2.5f;

    public const float HIDE_INTERVAL = 5f;

    /// <summary>
    /// Time.time at which the visible overlay hides itself; -1 means no deadline is pending.
    /// </summary>
    protected float hideTime = -1;

    public BroadcastCollider[] colliders;
    public Renderer[] backgroundRenderers;
    public Renderer[] fontRenderers;

    private Material[] matUI, matFont;
    
    protected int tintPropertyID;

    public event OnMovieUIButtonClick UIButtonClick;
    public SpriteRenderer checkButton;
    
    public MovieUIState State {
        get;
        private set;
    }
    
    public void OnUIButtonClick(int id) {
        if (UIButtonClick != null) UIButtonClick(id);
    }

    /// <summary>
    /// Each distinct material is collected once, so SetParams tints it once per call. SetParams(0)
    /// then starts the overlay fully transparent at HiddenY.
    /// </summary>
    public virtual void Awake() {
        colliders = gameObject.GetComponentsInChildren<BroadcastCollider>();
        for (int i = 0; i < colliders.Length; i++)
            colliders[i].Input += BaseMovieUI_Input;

        State = MovieUIState.Hidden;
        tintPropertyID = Shader.PropertyToID("_Color");

        List<Material> materials = new List<Material>();
        foreach(var ra in backgroundRenderers)
            if (!materials.Contains(ra.material))
                materials.Add(ra.material);

        matUI = materials.ToArray();

        materials.Clear();
        foreach (var ra in fontRenderers)
            if (!materials.Contains(ra.material))
                materials.Add(ra.material);

        matFont = materials.ToArray();

        SetParams(0);
    }

    public void SetCheck(bool check) {

        if (checkButton != null) checkButton.gameObject.SetActive(check);
    }

    int touchCount;
    /// <summary>
    /// Counts touches over the overlay, and any touch keeps pushing the hide deadline back. The
    /// count is cleared when the device reports no touches, so a lost end event cannot leave it
    /// above zero.
    /// </summary>
    private void BaseMovieUI_Input(InputPhase inputPhase, BroadcastCollider broadcastCollider) {
        switch (inputPhase) {
            case InputPhase.InputBegan:
            case InputPhase.InputFocusOn:
                touchCount++;
                break;
            case InputPhase.InputEnded:
            case InputPhase.InputFocusOff:
                touchCount--;
                if (touchCount < 0) touchCount = 0;
                break;
        }

        if (Input.touchCount == 0) touchCount = 0;

        if (touchCount > 0) ResetHideTime();
    }

    public void ResetHideTime() {
        hideTime = Time.time + HIDE_INTERVAL;
    }

    public virtual void Show() {
        if (State == MovieUIState.Visible || State == MovieUIState.Showing) {
            hideTime = Time.time + HIDE_INTERVAL;
            return;
        }

        // When hiding, the fade reverses from its current time instead of restarting at 0, so the
        // overlay does not jump.
        if (State == MovieUIState.Hiding) {
        }
        else {
            gameObject.SetActive(true);
            currentTime = 0;
        }

        State = MovieUIState.Showing;
    }

    public virtual void Hide() {
        if (State == MovieUIState.Hiding || State == MovieUIState.Hidden) {
            return;
        }

        // A Hide during Showing reverses from the partial value; otherwise the fade starts from
        // fully shown.
        if (State == MovieUIState.Showing) {
        }
        else {
            currentTime = 1;
        }

        State = MovieUIState.Hiding;
    }

    public virtual void Toggle() {
        if (State == MovieUIState.Visible || State == MovieUIState.Showing) Hide();
        else Show();
    }
	
    /// <summary>
    /// At time 0 the overlay is fully transparent at HiddenY; at time 1 it is fully opaque at
    /// VisibleY. Only the alpha of each _Color tint changes.
    /// </summary>
    protected virtual void SetParams(float time) {
        for (int i = 0; i < matUI.Length; i++) {
            Color c = matUI[i].GetColor(tintPropertyID);
            c.a = time;
            matUI[i].SetColor(tintPropertyID, c);
        }

        for (int i = 0; i < matFont.Length; i++) {
            Color c = matFont[i].GetColor(tintPropertyID);
            c.a = time;
            matFont[i].SetColor(tintPropertyID, c);
        }
                
        float y = Mathf.Lerp(HiddenY, VisibleY, time);
        Vector3 p = transform.localPosition; p.y = y; transform.localPosition = p;
    }

    /// <summary>
    /// Clamps time to the range 0 to 1, applies it, and returns true when it reached either end.
    /// For example, 1.04 becomes 1 and ends a show.
    /// </summary>
    protected bool StateUpdate(ref float time) {
        bool finished = time >= 1f;
        if (finished) time = 1f;

        if (!finished) {
            finished = time <= 0f;
            if (finished) time = 0f;
        }

        SetParams(time);
        return finished;
    }
    protected float currentTime;
    protected virtual void Update() {
        switch (State) {
            case MovieUIState.Showing:
                currentTime = currentTime + Time.deltaTime * Speed;
                if (StateUpdate(ref currentTime)) {
                    State = MovieUIState.Visible;
                    hideTime = Time.time + HIDE_INTERVAL;
                }
                break;
            case MovieUIState.Hiding:
                currentTime = currentTime - Time.deltaTime * Speed;
                if (StateUpdate(ref currentTime)) {
                    // Trace input is enabled again once the overlay is fully hidden, before the
                    // object deactivates itself.
                    if (TraceCollider.Instance.IsDisabled()) TraceCollider.Instance.EnableInput();
                    State = MovieUIState.Hidden;
                    gameObject.SetActive(false);
                }
                break;
            case MovieUIState.Visible:
                if (hideTime > 0 && Time.time > hideTime) {
                    hideTime = -1;
                    Hide();
                }
                break;
        }
    }

    public void SkipButtonAction() {
        // The skip press counts as activity only while a hide deadline is pending.
        if (hideTime > 0) hideTime = Time.time + HIDE_INTERVAL;
        OnUIButtonClick(BUTTON_SKIP);
    }

    public void ToggleSubtitleButtonAction() {
        OnUIButtonClick(BUTTON_SUBTITLES);
    }
}
