/*
 * Eases Time.timeScale from whatever value it has when Start runs toward a target over a duration
 * measured in real time, so the tween keeps its pace while the scale changes. Start must run
 * before Update. Update sets the scale each frame and returns false once the duration has passed,
 * after snapping it to the end value.
 */
using UnityEngine;

public class TimeScaleKeyFrame : IAnimateKeyFrame {
    public int Id;
    protected EaseFloat easeFloatDelegate;
    protected float valueStart;
    protected float valueEnd;
    
    protected float duration;
    protected float elapsed = 0;
    protected float delta;
    protected float startTime;

    public TimeScaleKeyFrame(int  id, float end, float duration, Ease easeFunction)
    {
        this.Id = id;
        this.duration = duration;
        this.valueEnd = end;
        this.easeFloatDelegate = Animate.FloatDelegates[(int)easeFunction];
    }

    public bool Update() {
        elapsed = Time.realtimeSinceStartup- startTime;
        if (elapsed > duration) {
            Time.timeScale = valueEnd;
            return false;
        }

        Time.timeScale = easeFloatDelegate(elapsed, valueStart, delta, duration);
        return true;
    }

    public void Start()
    {
        startTime = Time.realtimeSinceStartup;
        elapsed = 0;
        valueStart = Time.timeScale;
        // Example: with the scale at 1 and a target of 0.25, delta is -0.75.
        delta = valueEnd - valueStart;
    }

    public void Stop()
    {

    }

    public bool IsEqual(System.Object obj)
    {
        return false;
    }

    public int GetId()
    {
        return Id;
    }
}
