/*
 * Sets the target's alpha to a fixed value as soon as the action starts and counts as finished at
 * once; update does nothing.
 */
using UnityEngine;

public class ImmediatelyAlphaAction : Action
{

    private float _alpha;

    public ImmediatelyAlphaAction(float alpha)
    {
        _alpha = alpha;
    }

    public override void startWithTarget(UnityEngine.GameObject target)
    {
        base.startWithTarget(target);
        GameObjectUtils.setAlpha(target, _alpha);
    }

    public override void update(float time)
    {
    }

    public override bool isDone()
    {
        return true;
    }
}
