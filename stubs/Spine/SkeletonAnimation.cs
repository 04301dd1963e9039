// Stand-in for the Spine 2.x Unity runtime (spine-unity): SkeletonRenderer and SkeletonAnimation, with no skeleton data behind them.
using System;
using UnityEngine;

public class SkeletonRenderer : MonoBehaviour
{
}

// Without skeleton data every animation is blank (length 0): a non-looping one completes on the next frame,
// a looping one plays on and reports nothing.
public class SkeletonAnimation : SkeletonRenderer
{
    public bool loop;

    [NonSerialized] Spine.AnimationState _state; // a copy made by Instantiate gets its own
    string _animationName;
    int completeAfterFrame = -1; // a blank non-looping animation was started in this frame; -1 = none pending

    public Spine.AnimationState state
    {
        get
        {
            if (_state == null) _state = new Spine.AnimationState();
            return _state;
        }
    }

    public string AnimationName
    {
        get { return _animationName; }
        set
        {
            if (_animationName == value) return;
            _animationName = value;
            completeAfterFrame = string.IsNullOrEmpty(value) || loop ? -1 : Time.frameCount;
        }
    }

    void Awake()
    {
        if (_state == null) _state = new Spine.AnimationState();
    }

    void Update()
    {
        if (completeAfterFrame < 0 || Time.frameCount <= completeAfterFrame) return;
        completeAfterFrame = -1;
        state.OnComplete(0, 1);
    }
}
