/// <summary>
/// An animation action that fades in from the clip playing before it.
/// </summary>
public class CrossFadeAnimation : AnimationAction
{
    public CrossFadeAnimation(string animationName, float maxSeconds, float speed)
        : base(animationName, maxSeconds, speed)
    {
    }

    protected override void playAnimation()
    {
        animation.CrossFade(_animationName);
    }
}
