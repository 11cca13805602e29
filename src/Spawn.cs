/// <summary>
/// Steps all of its actions together each frame, starting any whose target is still null.
/// </summary>
public class Spawn : Sequence
{
    public Spawn(params Action[] actions)
        : base(actions)
    {

    }

    public override void step(float dt)
    {
        foreach (Action action in _actions)
        {
            if (null == action.target)
            {
                action.startWithTarget(_target);
            }
            action.step(dt);
        }
    }
}
