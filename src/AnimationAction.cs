using UnityEngine;

/// <summary>
/// Plays a named animation on the target's Animation component and finishes once it stops
/// playing or after maxSeconds, whichever comes first. A speed above zero is given to the clip.
/// </summary>
public class AnimationAction : Action
{
    protected string _animationName;
    private float _maxSeconds;
    private float _speed;
    private float _time;

    public AnimationAction(string animationName, float maxSeconds, float speed)
    {
        _animationName = animationName;
        _maxSeconds = maxSeconds;
        _speed = speed;
        _time = 0;
    }

    public override void dealloc()
    {
        _animationName = null;
        base.dealloc();
    }

    /// <summary>
    /// Setting the speed also changes the clip while it plays.
    /// </summary>
    public float speed
    {
        get { return _speed; }
        set
        {
            _speed = value;
            applySpeed();
        }
    }

    public override void startWithTarget(GameObject target)
    {
        base.startWithTarget(target);
        _time = 0;
        if (null == animation)
        {
            return;
        }
        applySpeed();
        playAnimation();
    }

    public override void step(float dt)
    {
        _time += dt;
    }

    public override bool isDone()
    {
        return _time >= _maxSeconds || null == animation || !animation.IsPlaying(_animationName);
    }

    protected virtual void playAnimation()
    {
        animation.Play(_animationName);
    }

    protected Animation animation
    {
        get { return null == _target ? null : _target.animation; }
    }

    private void applySpeed()
    {
        if (_speed <= 0 || null == animation)
        {
            return;
        }
        animation[_animationName].speed = _speed;
    }
}
