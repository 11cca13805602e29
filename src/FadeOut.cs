/// <summary>
/// Lowers the target's alpha linearly from 1 to 0 over its duration.
/// </summary>
public class FadeOut : ActionInterval
{
    public FadeOut(float duration)
        : base(duration)
    {

    }

    public override void update(float time)
    {
        GameObjectUtils.setAlpha(_target, 1 - time);
        base.update(time);
    }
}
