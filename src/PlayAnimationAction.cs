using UnityEngine;

/// <summary>
/// Starts a named animation on the target and finishes at once, leaving the clip playing.
/// </summary>
public class PlayAnimationAction : Action
{
    private string _animationName;

    public PlayAnimationAction(string animationName)
    {
        _animationName = animationName;
    }

    public override void dealloc()
    {
        _animationName = null;
        base.dealloc();
    }

    public override void startWithTarget(GameObject target)
    {
        base.startWithTarget(target);
        if (null == target.animation)
        {
            return;
        }
        target.animation.Play(_animationName);
    }
}
