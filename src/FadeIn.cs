/// <summary>
/// Raises the target's alpha linearly from 0 to the given alpha, which defaults to 1.
/// </summary>
public class FadeIn : ActionInterval
{
    private float _alpha;

    public FadeIn(float duration, float alpha = 1)
        : base(duration)
    {
        _alpha = alpha;
    }

    public override void update(float time)
    {
        GameObjectUtils.setAlpha(_target, time * _alpha);
        base.update(time);
    }
}
