/*
 * Describes one camera move: the target pose, its duration, a DOTween easing curve and an optional
 * callback. The three-argument constructor leaves the callback null.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class CameraMovement
{
    public Pose pose;
    public float time;
    public Ease ease;
    public Action onComplete;

    public CameraMovement(Pose pose, float time, Ease ease)
    {
        this.pose = pose;
        this.time = time;
        this.ease = ease;
    }

    public CameraMovement(Pose pose, float time, Ease ease, Action onComplete) : this(pose, time, ease)
    {
        this.onComplete = onComplete;
    }
}
